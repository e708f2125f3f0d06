/*
 * One test drives the tutorial checklist: three Text lines turn green one stage at a time, then
 * two inactive lines appear a frame apart. The stages are Fire1 followed by Fire2, the left hand
 * touching "barre" and the right hand touching "handle".
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class TutoTests
{
    [Fact]
    public void ChecklistTurnsGreenStageByStage()
    {
        Host.Reset("Tuto");
        Build.Manager(isTuto: true);
        new GameObject("TutoManager").AddComponent<TutoManager>();
        var textTuto = new GameObject("TextTuto");
        for (int i = 0; i < 5; i++)
        {
            var child = new GameObject("Line" + i);
            child.transform.parent = textTuto.transform;
            // Children 3 and 4 have no Text and start inactive; Line only reads children 0 to 2.
            if (i < 3) child.AddComponent<Text>();
            else child.SetActive(false);
        }
        CatchScript left = Build.Hand("PlayerLhand"), right = Build.Hand("PlayerRhand");
        // Compared by exact equality, so the checklist must use this same Color(0, 128, 0).
        Color green = new Color(0, 128, 0);
        Color Line(int i) => textTuto.transform.GetChild(i).GetComponent<Text>().color;
        bool Shown(int i) => textTuto.transform.GetChild(i).gameObject.activeSelf;

        Host.Hold("Fire1", true);
        Host.Frame(0.1f);
        Host.Hold("Fire1", false);
        Assert.NotEqual(green, Line(0));
        Host.Hold("Fire2", true);
        Host.Frame(0.1f);
        Assert.Equal(green, Line(0));

        Host.Contact(left.gameObject, Build.Body("barre"), default);
        Host.Frame(0.1f);
        Assert.Equal(green, Line(1));
        Assert.False(Shown(3));

        Host.Contact(right.gameObject, Build.Body("handle"), default);
        Host.Frame(0.1f);
        Assert.Equal(green, Line(2));
        Assert.True(Shown(3));
        Assert.False(Shown(4));
        Host.Frame(0.1f);
        Assert.True(Shown(4));
    }
}
