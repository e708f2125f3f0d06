using UnityEngine;

public class Constants
{
    /// <summary>
    /// A value below 1 means no delay, since the queue always holds at least one item.
    /// </summary>
    static public int LATENCY; //Affects the time that will pass before a key that is held acts. The higher it is, the longer it will be to wait before using a key
}
