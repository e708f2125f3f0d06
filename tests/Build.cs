/*
 * Static helpers assemble the small scenes the tests run in, after Host.Reset, with objects named
 * and tagged as the tests look them up. Body gives every built object a Rigidbody2D at a 2D
 * position. Handhold, Hand and Manager add components to that body or create the extra named
 * objects. Frames advances Host by a fixed number of equal steps.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The tests share the stand-in engine's static state, so they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Builds objects as the scenes hold them.
static class Build
{
    public static GameObject Body(string name, float x = 0, float y = 0, string tag = "Untagged")
    {
        var body = new GameObject(name) { tag = tag };
        body.transform.position = new Vector3(x, y, 0);
        body.AddComponent<Rigidbody2D>();
        return body;
    }

    public static GameObject Handhold(float x = 0, float y = 0)
    {
        // Tagged "Grabbable"; HandTests expect this HingeJoint2D to be disabled once the item
        // breaks.
        GameObject hold = Body("Handhold", x, y, "Grabbable");
        hold.AddComponent<HingeJoint2D>();
        hold.AddComponent<GrabbableItemScript>();
        return hold;
    }

    // A player hand 1 unit below its shoulder, or farther; closed after its first step.
    public static CatchScript Hand(string name = "PlayerLhand", float shoulderY = 1)
    {
        GameObject hand = Body(name, 0, 0, "Hand");
        hand.AddComponent<SpriteRenderer>();
        CatchScript grab = hand.AddComponent<CatchScript>();
        // The hand stays at the origin and the shoulder sits at (0, shoulderY), so their distance
        // is exactly shoulderY; JointsDropPastFourUnitsFromTheShoulder passes 4 and 4.5.
        grab.shoulder = Body(name + "shoulder", 0, shoulderY);
        // Two distinct Sprite instances let tests use Assert.Same to tell the open hand from the
        // closed one.
        grab.hand = new Sprite();
        grab.closedHand = new Sprite();
        return grab;
    }

    public static GameManager Manager(bool isTuto, float timeLeft = 10)
    {
        var manager = new GameObject("GameManager").AddComponent<GameManager>();
        manager.isTuto = isTuto;
        manager.TimeLeft = timeLeft;
        // LevelTests expect "Next" to become the active scene after a win and a press of return.
        manager.nextLevel = "Next";
        new GameObject("TextTimer").AddComponent<Text>();
        new GameObject("LightOff");
        new GameObject("TrainPassing");
        foreach (string name in new[] { "Win", "Perdu", "Player" }) new GameObject(name).AddComponent<Animator>();
        return manager;
    }

    public static void Frames(int count, float step = 1 / 60f)
    {
        // For example, Frames(3, 0.4f) advances 1.2 seconds in three equal steps.
        for (int i = 0; i < count; i++) Host.Frame(step);
    }

    public static T Find<T>(string name) => GameObject.Find(name).GetComponent<T>();
}
