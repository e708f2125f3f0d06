/*
 * An item that breaks after it has been held long enough. Grab starts a countdown of
 * timeBeforeBreak seconds. At zero, the item disables its HingeJoint2D, destroys the grabber's
 * welds to it and marks itself broken, so hands then ignore it.
 */
using UnityEngine;

public class GrabbableItemScript : MonoBehaviour
{
    [HideInInspector]
    public bool isBeingGrabbed;
    [HideInInspector]
    public GameObject grabbingObject;
    [HideInInspector]
    public bool isBroken;
    public float timeBeforeBreak = 5;
    void Start() {
        isBeingGrabbed = false;
    }

    /// <summary>
    /// The countdown starts at the first grab. Since isBeingGrabbed is only set here, the countdown
    /// keeps running from then on.
    /// </summary>
    public void Grab(GameObject grabbingObject) {
        this.grabbingObject = grabbingObject;
        this.isBeingGrabbed = true;
    }

    // Update is called once per frame
    void Update()
    {
        if (!isBeingGrabbed) {
            return;
        }
        timeBeforeBreak -= Time.deltaTime;
        if (timeBeforeBreak <= 0) {
            // The isBroken check makes Break run only once.
            if (!isBroken) {
                Break();
            }
        }
    }

    void Break() {
        HingeJoint2D hinge = GetComponent<HingeJoint2D>();
        hinge.enabled = false;
        // Only the welds on the most recent grabber are checked, each matched by its connected
        // Rigidbody2D.
        foreach (FixedJoint2D joint in grabbingObject.GetComponents<FixedJoint2D>())
        {
            Rigidbody2D otherBody = joint.connectedBody;
            //The connected body will be the thing that fixed joint is attached to
            if (otherBody == gameObject.GetComponent<Rigidbody2D>())
            {
                Destroy(joint);
            }
        }
        isBroken = true;
    }
}
