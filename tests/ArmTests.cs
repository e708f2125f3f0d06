/*
 * Builds an arm with SpawnJointScript over one frame, from a shoulder to a hand at x 3, and checks
 * its pivots, springs and fills. A second test checks that ArmFillScript puts a fill midway
 * between two points, turned toward the second and stretched to reach it.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ArmTests
{
    [Fact]
    public void ArmIsBuiltFromShoulderToHand()
    {
        Host.Reset("Tuto");
        GameObject pivot = Host.Prefab("armPivot");
        pivot.AddComponent<Rigidbody2D>();
        pivot.AddComponent<SpringJoint2D>();
        GameObject fill = Host.Prefab("armRectangleFill");
        fill.AddComponent<ArmFillScript>();
        GameObject shoulder = Build.Body("Shoulder"), hand = Build.Body("Hand", 3, 0);
        hand.AddComponent<SpringJoint2D>();
        SpawnJointScript arm = shoulder.AddComponent<SpawnJointScript>();
        arm.hand = hand;
        arm.armPivot = pivot;
        arm.armRectangleFill = fill;
        Host.Frame(0.1f);

        // Pivots are children 0, 1, 3 and 5, asserted at x 0 to 3, each sprung to the body before
        // it (the shoulder for the first). Children 2, 4 and 6 fill between pivots, 7 between hand
        // and last pivot, and 8 between shoulder and first pivot.
        GameObject Pivot(int i) => shoulder.transform.GetChild(new[] { 0, 1, 3, 5 }[i]).gameObject;
        for (int i = 0; i < 4; i++)
        {
            Assert.Equal(i, Pivot(i).transform.position.x, 4);
            Assert.Same((i == 0 ? shoulder : Pivot(i - 1)).GetComponent<Rigidbody2D>(), Pivot(i).GetComponent<SpringJoint2D>().connectedBody);
        }
        Assert.Same(Pivot(3).GetComponent<Rigidbody2D>(), hand.GetComponent<SpringJoint2D>().connectedBody);
        Assert.Equal(new[] { (Pivot(0), Pivot(1)), (Pivot(1), Pivot(2)), (Pivot(2), Pivot(3)), (hand, Pivot(3)), (shoulder, Pivot(0)) },
            new[] { 2, 4, 6, 7, 8 }.Select(i => shoulder.transform.GetChild(i).GetComponent<ArmFillScript>()).Select(f => (f.armPartOne, f.armPartTwo)));
    }

    [Fact]
    public void FillStretchesBetweenItsTwoPoints()
    {
        Host.Reset("Tuto");
        ArmFillScript fill = new GameObject("Fill").AddComponent<ArmFillScript>();
        fill.transform.localScale = new Vector3(1, 0.5f, 1);
        fill.armPartOne = Build.Body("One", 1, 1);
        fill.armPartTwo = Build.Body("Two", 1, 3);
        Host.Frame(0.1f);
        Assert.Equal(2, fill.transform.position.y, 4);
        Assert.Equal(1, fill.transform.position.x, 4);
        Assert.Equal(90, fill.transform.eulerAngles.z, 3);
        // One and Two lie 2 apart along y, so the fill sits at (1, 2) turned 90 degrees; the
        // expected x scale, 4, is written as 4 times that distance times the 0.5 y scale.
        Assert.Equal(4 * 2 * 0.5f, fill.transform.localScale.x, 4);
    }
}
