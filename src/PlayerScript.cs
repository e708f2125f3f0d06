using UnityEngine;

/// <summary>
/// Starts the idle animation on load.
/// </summary>
public class PlayerScript : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        Animator animator = gameObject.GetComponent<Animator>();
        animator.Play("ThinkingAnim");
    }
}
