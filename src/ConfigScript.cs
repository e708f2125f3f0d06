using UnityEngine;

/// <summary>
/// Hides the system cursor for the whole session once started.
/// </summary>
public class ConfigScript : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        Cursor.visible = false;
    }
}
