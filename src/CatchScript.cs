/*
 * Controls a player hand. The button named by key is sampled every physics step into a queue
 * delayed by Constants.LATENCY steps, and the delayed value opens or closes the hand. While
 * closed, collisions weld the hand to the touched body, set GameManager.isAttached, start the
 * break timer on grabbable items and set the "handle"/"barre" flags read by TutoManager. Welds are
 * dropped when the hand opens or strays more than 4 units from the shoulder, and GameManager calls
 * isGrabbingSomething when time runs out.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CatchScript : MonoBehaviour
{
    public GameObject shoulder;
    private bool isFiring;
    public bool attachedBarre;
    public bool attachedPoigne;
    SpriteRenderer spriteRenderer;
    Color initialColor;
    public Sprite hand;
    public Sprite closedHand;
    /// <summary>
    /// Hand-to-shoulder distance, in world units, beyond which all welds are removed.
    /// </summary>
    float MAX_DISTANCE_BEFORE_RELEASE = 4;
    public string key = "Grab1";
    /// <summary>
    /// Holds sampled button states in order. A sample is acted on LATENCY steps after it is taken:
    /// with LATENCY 2, step 3 acts on step 1's sample, and with LATENCY 0 there is no delay.
    /// </summary>
    private Queue<bool> keyPressQueue = new Queue<bool>();
    public GameManager gameManager;

    void OnCollisionEnter2D(Collision2D hit)
    {
        if (hit.gameObject.tag == "Hand")
        {
            return;
        }
        // Only a closed hand welds. Contacts while the hand is open are ignored entirely,
        // including the handle and barre flags.
        if (!isFiring)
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
            FixedJoint2D fixedJoint = gameObject.AddComponent<FixedJoint2D>();

            fixedJoint.anchor = hit.contacts[0].point;
            fixedJoint.connectedBody = hit.rigidbody;
            // isAttached is only set to true here. Removing the welds does not reset it.
            gameManager.isAttached = true;

        }
        if (hit.gameObject.tag == "Grabbable")
        {
            GrabbableItemScript grabbable = hit.gameObject.GetComponent<GrabbableItemScript>();
            if (grabbable != null)
            {
                grabbable.Grab(gameObject);
            }
        }
        // These flags latch to true and are never cleared by this class.
        if (hit.gameObject.name == "handle")
        {
            attachedPoigne = true;
        }
        if (hit.gameObject.name == "barre")
        {
            attachedBarre = true;
        }
    }

    void Start()
    {
        spriteRenderer = GetComponent<SpriteRenderer>();
        initialColor = spriteRenderer.color;
        // A GameManager assigned in the Inspector is kept. Otherwise it is looked up by name.
        if (gameManager == null) 
        {
            gameManager = GameObject.Find("GameManager").GetComponent<GameManager>();
        }
    }

    void FixedUpdate()
    {
        bool fire = Input.GetButton(key);
        keyPressQueue.Enqueue(fire);
        if (keyPressQueue.Count <= Constants.LATENCY)
        {
            return;
        }
        bool retirerFire = keyPressQueue.Dequeue();
        // A held button opens the hand and releases its welds through StopGrabbing. A released
        // button closes the hand.
        if (retirerFire) {
            StopGrabbing();
        } else {
            StartGrabbing();
        }
    }

    
    // Update is called once per frame
    void Update()
    {
        Vector2 dir = gameObject.transform.position - shoulder.gameObject.transform.position;
        float dist = dir.magnitude;
        if (dist > MAX_DISTANCE_BEFORE_RELEASE)
        {
            RemoveAllJoints();
        }
    }

    void RemoveAllJoints() {
        foreach (FixedJoint2D joint in gameObject.GetComponents<FixedJoint2D>())
        {
            Destroy(joint);
        }
    }

    void StartGrabbing()
    {
        spriteRenderer.sprite = closedHand;
        isFiring = true;
    }

    void StopGrabbing()
    {
        spriteRenderer.sprite = hand;
        isFiring = false;
        RemoveAllJoints();
    }
    /// <summary>
    /// Returns true if any weld connects to a body tagged "Grabbable". Welds to untagged bodies, or
    /// joints with no connected body, do not count.
    /// </summary>
    public bool isGrabbingSomething()
    {
        foreach (FixedJoint2D joint in gameObject.GetComponents<FixedJoint2D>())
        {
            Rigidbody2D otherBody = joint.connectedBody;
            if (otherBody != null)
            {
                if (otherBody.gameObject.tag == "Grabbable")
                {
                    return true;
                }
            }
        }
        return false;
    }
}
