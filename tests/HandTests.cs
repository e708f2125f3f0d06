/*
 * Tests drive a hand's CatchScript with Host frames, held inputs and simulated contacts, then
 * check the force on its Rigidbody2D, its sprite and its FixedJoint2D components. PushedHand
 * builds a tutorial hand with both axes at 1. The other tests cover grabbing, releasing, the
 * shoulder distance limit and handholds that break after a set time.
 */
using UnityEngine;
using Xunit;

public class HandTests
{
    static Rigidbody2D PushedHand(out CatchScript grab)
    {
        Host.Reset("Tuto");
        Build.Manager(isTuto: true);
        grab = Build.Hand();
        grab.gameObject.AddComponent<MouseScript>();
        // Both axes are set before any frame so the first frame already reads them.
        Host.Axis("Horizontal", 1);
        Host.Axis("Vertical", 1);
        return grab.GetComponent<Rigidbody2D>();
    }

    [Fact]
    public void HeldKeyPushesTheHandWithTheAxes()
    {
        Rigidbody2D body = PushedHand(out _);
        Host.Hold("Fire1", true);
        Host.Frame(0.1f);
        // With both axes at 1 the push is split evenly: 600 × sin 45° ≈ 424.26 on each axis, so
        // the magnitude is 600.
        Assert.Equal(600 * Mathf.Sin(Mathf.PI / 4), body.force.x, 2);
        Assert.Equal(body.force.x, body.force.y, 2);
        Host.Hold("Fire1", false);
        Host.Frame(0.1f);
        // After Fire1 is released, the next frame must show no force at all.
        Assert.Equal(0, body.force.magnitude);
    }

    [Fact]
    public void WithLatencyTheKeysActThatManyStepsLate()
    {
        Rigidbody2D body = PushedHand(out CatchScript grab);
        SpriteRenderer sprite = grab.GetComponent<SpriteRenderer>();
        // LATENCY is static and shared, so the finally block puts it back to 0; otherwise later
        // tests would see delayed input.
        Constants.LATENCY = 3;
        try
        {
            Host.Hold("Fire1", true);
            Host.Hold("Grab1", true);
            // With LATENCY 3, keys held before the first frame show no effect for three frames: no
            // force and no sprite yet. On the fourth frame the full 600 push and the open-hand
            // sprite appear together.
            Build.Frames(3);
            Assert.Equal(0, body.force.magnitude);
            Assert.Null(sprite.sprite);
            Host.Frame(1 / 60f);
            Assert.Equal(600, body.force.magnitude, 2);
            Assert.Same(grab.hand, sprite.sprite);
        }
        finally
        {
            Constants.LATENCY = 0;
        }
    }

    [Fact]
    public void ClosedHandGrabsAndOpenHandLetsGoAndIgnoresContacts()
    {
        Host.Reset("Subway");
        GameManager manager = Build.Manager(isTuto: true);
        CatchScript grab = Build.Hand();
        GameObject hold = Build.Handhold(0, -1);
        SpriteRenderer sprite = grab.GetComponent<SpriteRenderer>();
        // One frame with no key held shows the closed sprite.
        Host.Frame(0.1f);
        Assert.Same(grab.closedHand, sprite.sprite);

        // With the hand at the origin, the joint anchor's y equals the contact point's y, -0.5.
        Host.Contact(grab.gameObject, hold, new Vector2(0, -0.5f));
        FixedJoint2D joint = Assert.Single(grab.GetComponents<FixedJoint2D>());
        Assert.Same(hold.GetComponent<Rigidbody2D>(), joint.connectedBody);
        Assert.Equal(-0.5f, joint.anchor.y);
        Assert.True(hold.GetComponent<GrabbableItemScript>().isBeingGrabbed);
        // The same grab also sets the item's isBeingGrabbed and the manager's isAttached.
        Assert.True(manager.isAttached);
        Assert.True(grab.isGrabbingSomething());

        // Holding Grab1 opens the hand, removes every joint, and makes later contacts add none.
        Host.Hold("Grab1", true);
        Host.Frame(0.1f);
        Assert.Same(grab.hand, sprite.sprite);
        Assert.Empty(grab.GetComponents<FixedJoint2D>());
        Assert.False(grab.isGrabbingSomething());
        Host.Contact(grab.gameObject, hold, default);
        Assert.Empty(grab.GetComponents<FixedJoint2D>());
    }

    [Fact]
    public void JointsDropPastFourUnitsFromTheShoulder()
    {
        Host.Reset("Subway");
        Build.Manager(isTuto: true);
        // The hands sit 4 and 4.5 units from their shoulders. After a frame only the 4-unit joint
        // remains, so a distance of exactly 4 is still kept.
        CatchScript near = Build.Hand("Near", 4), far = Build.Hand("Far", 4.5f);
        Host.Frame(0.1f);
        Host.Contact(near.gameObject, Build.Body("Bar"), default);
        Host.Contact(far.gameObject, Build.Body("Bar"), default);
        Host.Frame(0.1f);
        Assert.Single(near.GetComponents<FixedJoint2D>());
        Assert.Empty(far.GetComponents<FixedJoint2D>());
    }

    [Fact]
    public void HandholdBreaksAfterItsTimeAndIsThenRefused()
    {
        Host.Reset("Subway");
        Build.Manager(isTuto: true);
        CatchScript grab = Build.Hand();
        GameObject hold = Build.Handhold();
        GrabbableItemScript item = hold.GetComponent<GrabbableItemScript>();
        // The contact comes after the first frame. Nine 0.1 frames (0.9 s) leave the item intact
        // and the tenth (1.0 s) breaks it.
        item.timeBeforeBreak = 1;
        Host.Frame(0.1f);
        Host.Contact(grab.gameObject, hold, default);
        Build.Frames(9, 0.1f);
        Assert.False(item.isBroken);
        Host.Frame(0.1f);
        Assert.True(item.isBroken);
        Assert.False(hold.GetComponent<HingeJoint2D>().enabled);
        Assert.Empty(grab.GetComponents<FixedJoint2D>());
        Host.Contact(grab.gameObject, hold, default);
        Assert.Empty(grab.GetComponents<FixedJoint2D>());
    }

    [Fact]
    public void BreakingDropsOnlyTheGrabbersJointsToIt()
    {
        Host.Reset("Subway");
        Build.Manager(isTuto: true);
        CatchScript grab = Build.Hand();
        GameObject hold = Build.Handhold(), bar = Build.Body("Bar");
        // Six 0.1 frames pass the 0.5 s break time. Only the joint to the handhold is removed; the
        // joint to the plain bar stays.
        hold.GetComponent<GrabbableItemScript>().timeBeforeBreak = 0.5f;
        Host.Frame(0.1f);
        Host.Contact(grab.gameObject, hold, default);
        Host.Contact(grab.gameObject, bar, default);
        Build.Frames(6, 0.1f);
        FixedJoint2D kept = Assert.Single(grab.GetComponents<FixedJoint2D>());
        Assert.Same(bar.GetComponent<Rigidbody2D>(), kept.connectedBody);
    }
}
