/*
 * Drives a bot hand toward the nearest unbroken object tagged "Grabbable" by pushing its
 * Rigidbody2D every frame. It welds the hand with a FixedJoint2D to whatever it touches, except
 * other hands and broken items. It drops all welds once the hand is more than 3 units from its
 * shoulder. Touching a "Grabbable" also calls Grab on it, which starts that item's break countdown
 * in GrabbableItemScript.
 */
using UnityEngine;

public class BotGrabScript : MonoBehaviour
{
    Vector2 movement;
    private float speed = 400f;
    public GameObject shoulder;

    GameManager gameManager;
    void Start()
    {
        gameManager = GameObject.Find("GameManager").GetComponent<GameManager>();
    }

    /// <summary>
    /// Hand-to-shoulder distance, in world units, beyond which every weld on the hand is removed.
    /// </summary>
    float MAX_DISTANCE_BEFORE_RELEASE = 3;
    void ReleaseIfTooFar()
    {
        Vector2 dir = gameObject.transform.position - shoulder.gameObject.transform.position;
        float dist = dir.magnitude;
        if (dist > MAX_DISTANCE_BEFORE_RELEASE)
        {
            // Every FixedJoint2D on the hand is removed, whatever body it connects to.
            foreach (FixedJoint2D joint in gameObject.GetComponents<FixedJoint2D>())
            {
                Destroy(joint);
            }
        }
    }

    GameObject GetNearestGrabbable()
    {
        // The search by tag runs every frame. The method returns null when nothing is tagged or
        // when every tagged object is broken.
        GameObject[] grabbablesArray = GameObject.FindGameObjectsWithTag("Grabbable");
        if (grabbablesArray.Length == 0)
        {
            return null;
        }
        GameObject nearestGrabbable = null;
        foreach (GameObject obj in grabbablesArray)
        {
            bool wasBroken = false;
            // Objects without a GrabbableItemScript count as unbroken.
            GrabbableItemScript itemScript = obj.gameObject.GetComponent<GrabbableItemScript>();
            if (itemScript != null)
            {
                wasBroken = itemScript.isBroken;
            }
            if (!wasBroken)
            {
                if (nearestGrabbable == null)
                {
                    nearestGrabbable = obj;
                }
                else
                {
                    Vector2 distToThisGrabbable = obj.transform.position - transform.position;
                    float magnitudeThisGrabbable = distToThisGrabbable.magnitude;
                    float magnitudeNearest = (nearestGrabbable.transform.position - transform.position).magnitude;
                    // The comparison is strictly less-than, so ties keep the object found earlier
                    // in the array.
                    if (magnitudeThisGrabbable < magnitudeNearest)
                    {
                        nearestGrabbable = obj;
                    }
                }
            }
        }
        return nearestGrabbable;
    }

    void AimAtGrabbable(GameObject grabbable)
    {
        if (grabbable == null)
        {
            return;
        }
        // Normalizing makes the force 400 at any distance. For example, a target offset of (3,4)
        // gives a force of (240,320).
        Vector2 directionToGrabbable = (grabbable.transform.position - gameObject.transform.position).normalized;
        movement = speed * directionToGrabbable;
        gameObject.GetComponent<Rigidbody2D>().AddForce(movement);
    }

    // Update is called once per frame
    void Update()
    {
        // Releasing runs first, so a hand pulled too far lets go before it is pushed toward a
        // target again.
        ReleaseIfTooFar();
        GameObject obj = GetNearestGrabbable();
        AimAtGrabbable(obj);
    }

    void OnCollisionEnter2D(Collision2D hit)
    {
        // Contact with another hand is ignored, so hands never weld to each other.
        if (hit.gameObject.tag == "Hand")
        {
            return;
        }
        var itemScript = hit.gameObject.GetComponent<GrabbableItemScript>();
        bool isCollisionAccepted = true;
        if ((itemScript != null) && (itemScript.isBroken))
        {
            isCollisionAccepted = false;
        }
        if (isCollisionAccepted)
        {
            // A new joint is added for each accepted contact, so several welds can stack up on the
            // hand.
            FixedJoint2D fixedJoint = gameObject.AddComponent<FixedJoint2D>();

            fixedJoint.anchor = hit.contacts[0].point;
            fixedJoint.connectedBody = hit.rigidbody;
        }
        // The item is notified separately from welding. A broken item can still receive Grab, but
        // its Break does not run again because isBroken is already set.
        if (hit.gameObject.tag == "Grabbable")
        {
            GrabbableItemScript grabbable = hit.gameObject.GetComponent<GrabbableItemScript>();
            if (grabbable != null)
            {
                grabbable.Grab(gameObject);
            }
        }
    }
}
