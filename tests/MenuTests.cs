/*
 * Tests build a menu whose five buttons carry ButtonClick and whose three panels are Renderers
 * named levels, credits and options. Each test aims Host.pointer at a button and steps a frame.
 * They check which panel is enabled, that quit is requested and that the Tuto scene loads.
 * ConfigScript is checked for hiding the cursor after its first frame.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class MenuTests
{
    static Renderer[] Menu()
    {
        Host.Reset("Menu");
        foreach (string button in new[] { "ButtonJouer", "ButtonCredit", "ButtonOptions", "ButtonQuitter", "LaunchGame" })
            new GameObject(button).AddComponent<ButtonClick>();
        // Panels come back in the order levels, credits, options, matching Shown's flags.
        return new[] { "levels", "credits", "options" }.Select(n => new GameObject(n).AddComponent<Renderer>()).ToArray();
    }

    static bool[] Shown(Renderer[] panels) => panels.Select(p => p.enabled).ToArray();

    [Fact]
    public void EachButtonShowsItsPanelLaunchesOrQuits()
    {
        Renderer[] panels = Menu();
        // Fire1 stays held through every click. Each panel button enables its own panel and
        // disables the other two.
        Host.Hold("Fire1", true);
        Host.pointer = GameObject.Find("ButtonJouer");
        Host.Frame(0.1f);
        Assert.Equal(new[] { true, false, false }, Shown(panels));
        Host.pointer = GameObject.Find("ButtonCredit");
        Host.Frame(0.1f);
        Assert.Equal(new[] { false, true, false }, Shown(panels));
        Host.pointer = GameObject.Find("ButtonOptions");
        Host.Frame(0.1f);
        Assert.Equal(new[] { false, false, true }, Shown(panels));
        Host.pointer = GameObject.Find("ButtonQuitter");
        Host.Frame(0.1f);
        Assert.True(Application.quitAsked);
        Host.pointer = GameObject.Find("LaunchGame");
        Host.Frame(0.1f);
        Assert.Equal("Tuto", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void ButtonsDoNothingWithoutFire1()
    {
        Renderer[] panels = Menu();
        // All panels start disabled, so any panel a click enabled would show up here.
        foreach (Renderer panel in panels) panel.enabled = false;
        Host.pointer = GameObject.Find("ButtonJouer");
        Host.Frame(0.1f);
        Assert.Equal(new[] { false, false, false }, Shown(panels));
    }

    [Fact]
    public void CursorIsHiddenOnceStarted()
    {
        Host.Reset("Menu");
        new GameObject("Config").AddComponent<ConfigScript>();
        Host.Frame(0.1f);
        Assert.False(Cursor.visible);
    }
}
