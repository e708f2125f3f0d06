/*
 * Builds a chain arm in Start between this shoulder object and the hand. It spaces nbsJoint pivot
 * prefabs evenly along the line, links each pivot's SpringJoint2D to the previous pivot, the first
 * pivot to the shoulder's Rigidbody2D, and the hand to the last pivot. An ArmFillScript filler is
 * placed between each neighbouring pair, plus one between the hand and the last pivot and one
 * between the shoulder and the first pivot, so the visible arm follows the physics links. All
 * spawned objects become children of this object.
 */
using System.Collections.Generic;
using UnityEngine;

public class SpawnJointScript : MonoBehaviour
{
    public GameObject hand;

    public GameObject armPivot;
    public GameObject armRectangleFill;

    public int nbsJoint = 4;

    List<GameObject> armPivotList;
    Vector2 parentPos;
    Vector2 handpos;

    void Start()
    {
        parentPos = this.transform.position;
        handpos = hand.transform.position;

        armPivotList = new List<GameObject>();

        float distanceBetweenPos = Vector2.Distance(parentPos, handpos);
        Vector2 dir = (handpos - parentPos).normalized;

        for (int i = 0; i < nbsJoint; i++)
        {
            // Spacing uses nbsJoint-1 gaps, so the first pivot sits on the shoulder and the last
            // on the hand. With a distance of 3 and 4 pivots, they land at 0, 1, 2 and 3.
            float posDistAxis = i * distanceBetweenPos / (nbsJoint - 1);
            Vector2 posIter = dir * posDistAxis + parentPos;

            GameObject armPivotIter = Instantiate(armPivot, posIter, Quaternion.identity); //UNITY INSTANTIATE
            armPivotList.Add(armPivotIter);
            armPivotList[i].transform.parent = this.gameObject.transform;

            // Pivot 0 has no predecessor, so its spring and shoulder filler are set up after the
            // loop.
            if (i >= 1)
            {
                GameObject armRectFillIter = Instantiate(armRectangleFill, posIter, Quaternion.identity); //UNITY INSTANTIATE
                armRectFillIter.GetComponent<ArmFillScript>().armPartTwo = armPivotList[i];
                armRectFillIter.GetComponent<ArmFillScript>().armPartOne = armPivotList[i-1];
                armRectFillIter.transform.parent = this.gameObject.transform;

                // Each pivot prefab must carry both a SpringJoint2D and a Rigidbody2D.
                armPivotList[i].GetComponent<SpringJoint2D>().connectedBody = armPivotList[i - 1].GetComponent<Rigidbody2D>();
            }
        }

        //// Add Hand
        float posDistAxisHand = (nbsJoint) * distanceBetweenPos / (nbsJoint-1);
        // This starting position lies one spacing past the hand. ArmFillScript moves the filler to
        // the midpoint of its two ends on its first Update.
        Vector2 posIterHand = dir * posDistAxisHand + parentPos;

        GameObject armRectFillIterHand = Instantiate(armRectangleFill, posIterHand, Quaternion.identity); //UNITY INSTANTIATE
        armRectFillIterHand.GetComponent<ArmFillScript>().armPartTwo = armPivotList[nbsJoint-1];
        armRectFillIterHand.GetComponent<ArmFillScript>().armPartOne = hand;
        armRectFillIterHand.transform.parent = this.gameObject.transform;

        //// Add Shoulder

        float posDistAxisShoulder = (nbsJoint) * distanceBetweenPos / (nbsJoint - 1);
        // This starting position is likewise replaced by ArmFillScript's midpoint every frame.
        Vector2 posIterShoulder = dir * posDistAxisShoulder + parentPos;

        GameObject armRectFillIterShoulder = Instantiate(armRectangleFill, posIterShoulder, Quaternion.identity); //UNITY INSTANTIATE
        armRectFillIterShoulder.GetComponent<ArmFillScript>().armPartTwo = armPivotList[0];
        armRectFillIterShoulder.GetComponent<ArmFillScript>().armPartOne = this.gameObject;
        armRectFillIterShoulder.transform.parent = this.gameObject.transform;

        armPivotList[0].GetComponent<SpringJoint2D>().connectedBody = this.GetComponent<Rigidbody2D>();
        // The hand must carry a SpringJoint2D. Linking it to the last pivot completes the chain
        // from shoulder through the pivots to the hand.
        hand.GetComponent<SpringJoint2D>().connectedBody = armPivotList[nbsJoint - 1].GetComponent<Rigidbody2D>();

    }
}
