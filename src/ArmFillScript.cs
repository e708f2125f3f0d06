/*
 * Stretches and turns a filler sprite each frame so that it spans the segment between two arm
 * objects: it points along the segment, widens with the segment's length and sits at its midpoint.
 */
using UnityEngine;

public class ArmFillScript : MonoBehaviour
{
    public GameObject armPartOne;
    public GameObject armPartTwo;

    // Update is called once per frame
    void Update()
    {
        if (armPartOne == null || armPartTwo == null)
            return;

        Vector2 dist = armPartTwo.transform.position - armPartOne.transform.position;
        float angle = Mathf.Atan2(dist.y, dist.x);
        // Atan2 returns radians and EulerAngles takes radians, so no conversion to degrees is
        // needed.
        this.transform.rotation = Quaternion.EulerAngles(0, 0, angle);

        // The width is the segment length times the current height times 4. For example, a length
        // of 0.5 and a height of 0.25 give a width of 0.5.
        float scale = dist.magnitude * this.transform.localScale.y;
        scale = scale * 4;
        this.transform.localScale = new Vector3(scale, this.transform.localScale.y, this.transform.localScale.z);
        this.transform.position = new Vector2(
            (armPartOne.transform.position.x + armPartTwo.transform.position.x) / 2,
            (armPartOne.transform.position.y + armPartTwo.transform.position.y) / 2
        );
    }
}
