/*
 * Moves a hand by applying a force from the Horizontal and Vertical axes, but only while the
 * button named by key is held. Each force passes through a queue, so the force applied is the one
 * computed Constants.LATENCY held steps earlier.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MouseScript : MonoBehaviour
{
    private Rigidbody2D hand;
    Vector2 movement;
    private float speed = 600f;
    public string key = "Fire1";
    private Queue<Vector2> movementList = new Queue<Vector2>();

    // Start is called before the first frame update
    void Start()
    {
        hand = GetComponent<Rigidbody2D>();
    }

    void FixedUpdate()
    {
        // Steps without the button add nothing to the queue. Forces queued before a release are
        // therefore applied when the button is held again.
        if (!Input.GetButton(key))
        {
            return;
        }
        float inputX = Input.GetAxis("Horizontal");
        float inputY = Input.GetAxis("Vertical");
        Vector2 inputVec = new Vector2(inputX, inputY);
        // Caps the input length at 1 so the force never exceeds 600. For example, (1,1) becomes
        // about (0.71,0.71).
        if (inputVec.magnitude > 1) {
            inputVec = inputVec.normalized;
        }
        movement = speed * inputVec;
        movementList.Enqueue(movement);
        if (movementList.Count <= Constants.LATENCY) {
            return;
        }
        hand.AddForce(movementList.Dequeue());
    }
}
