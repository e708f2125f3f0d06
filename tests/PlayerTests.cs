using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class PlayerTests
{
    [Fact]
    public void IdleAnimationPlaysAtStart()
    {
        Host.Reset("Subway");
        var player = new GameObject("Player");
        Animator animator = player.AddComponent<Animator>();
        player.AddComponent<PlayerScript>();
        Host.Frame(1 / 60f);
        Assert.Equal("ThinkingAnim", animator.state);
    }
}
