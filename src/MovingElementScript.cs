using UnityEngine;

/// <summary>
/// Moves the body side to side around its start point.
/// </summary>
public class MovingElementScript : MonoBehaviour
{
    Vector2 initialPosition;
    public float frequency = 5;
    public float distance = 5;

    // Start is called before the first frame update
    void Start()
    {
        initialPosition = gameObject.transform.position;
    }

    // Update is called once per frame
    void Update()
    {
        Rigidbody2D body = gameObject.GetComponent<Rigidbody2D>();
        
        // Time.time is global, so objects with the same settings move in step; x ranges within
        // ±distance.
        Vector2 moveTo = new Vector2(initialPosition.x + distance * Mathf.Sin(Time.time * frequency), initialPosition.y);
        
        body.MovePosition(moveTo);
    }
}
