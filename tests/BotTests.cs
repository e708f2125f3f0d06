/*
 * Tests BotGrabScript on a bot with a shoulder at (0, 1) and a manager from Build.Manager(isTuto:
 * true). It covers the pull the bot adds toward the nearest unbroken handhold, the single joint it
 * makes on touching a handhold, and the loss of its joints when the shoulder is 3.5 units up.
 */
using UnityEngine;
using Xunit;

public class BotTests
{
    static GameObject Bot(float shoulderY = 1)
    {
        Host.Reset("Subway");
        Build.Manager(isTuto: true);
        GameObject bot = Build.Body("Bot");
        bot.AddComponent<BotGrabScript>().shoulder = Build.Body("BotShoulder", 0, shoulderY);
        return bot;
    }

    [Fact]
    public void PullsTowardTheNearestHandholdAndSticksToWhatItTouches()
    {
        GameObject bot = Bot();
        Build.Handhold(0, -5);
        GameObject near = Build.Handhold(3, 0);
        Host.Frame(0.1f);
        // The pull points along +x, toward the hold at (3, 0) rather than the one at (0, -5); in
        // the next test the hold at (0, -4) gets it, since the nearer one at (1, 0) is broken.
        Assert.Equal(new Vector2(400, 0), bot.GetComponent<Rigidbody2D>().force);

        // Touching another body tagged Hand makes no joint.
        Host.Contact(bot, Build.Body("OtherHand", 0, 0, "Hand"), default);
        Assert.Empty(bot.GetComponents<FixedJoint2D>());
        Host.Contact(bot, near, new Vector2(1, 0));
        FixedJoint2D joint = Assert.Single(bot.GetComponents<FixedJoint2D>());
        Assert.Same(near.GetComponent<Rigidbody2D>(), joint.connectedBody);
        Assert.True(near.GetComponent<GrabbableItemScript>().isBeingGrabbed);
    }

    [Fact]
    public void BrokenHandholdsArePassedOverAndRefused()
    {
        GameObject bot = Bot();
        GameObject broken = Build.Handhold(1, 0);
        broken.GetComponent<GrabbableItemScript>().isBroken = true;
        Build.Handhold(0, -4);
        Host.Frame(0.1f);
        Assert.Equal(new Vector2(0, -400), bot.GetComponent<Rigidbody2D>().force);
        Host.Contact(bot, broken, default);
        Assert.Empty(bot.GetComponents<FixedJoint2D>());
    }

    [Fact]
    public void JointsDropPastThreeUnitsFromTheShoulder()
    {
        GameObject bot = Bot(3.5f);
        Host.Frame(0.1f);
        Host.Contact(bot, Build.Body("Bar"), default);
        Host.Frame(0.1f);
        Assert.Empty(bot.GetComponents<FixedJoint2D>());
    }
}
