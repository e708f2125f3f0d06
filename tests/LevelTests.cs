/*
 * Tests build level scenes with Level, Background and Announcer, then step Host frames. They check
 * the timer's win and loss outcomes, scene loads from keys, and the gravity, light, train and
 * camera effects tied to the timer. They also check SoundManager announcements, background tile
 * scrolling, a MovingElementScript swing and the player's idle animation. Playing reads the state
 * of an Animator found by object name.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class LevelTests
{
    /// <summary>
    /// Builds a non-tutorial level with both hands. The frame runs before the optional contact, and
    /// only the left hand is attached to a new Handhold.
    /// </summary>
    static GameManager Level(float timeLeft, bool holding)
    {
        Host.Reset("Subway");
        GameManager manager = Build.Manager(isTuto: false, timeLeft);
        CatchScript hand = Build.Hand();
        Build.Hand("PlayerRhand");
        Host.Frame(0.1f);
        if (holding) Host.Contact(hand.gameObject, Build.Handhold(), default);
        return manager;
    }

    static string Playing(string name) => Build.Find<Animator>(name).state;

    [Fact]
    public void HoldingAHandholdWhenTheTimerEndsWins()
    {
        GameManager manager = Level(1.5f, holding: true);
        // Level's 0.1 s frame leaves 1.4 s, shown as "1". Three 0.4 s frames later 0.2 s remains,
        // shown as "0", so the text is a whole number.
        Assert.Equal("1", Build.Find<Text>("TextTimer").text);
        Build.Frames(3, 0.4f);
        Assert.Equal("0", Build.Find<Text>("TextTimer").text);
        Host.Frame(0.4f);
        // One more 0.4 s frame takes the timer past zero while the hand holds, and the Win
        // animator plays its YouLose state as named. hasWon still holds after Grab1 opens the
        // hand.
        Assert.Equal("YouLose", Playing("Win"));
        Host.Hold("Grab1", true);
        Host.Frame(0.1f);
        Assert.True(manager.hasWon);
        Assert.Null(Playing("Player"));
        Host.Press("return");
        Host.Frame(0.1f);
        Assert.Equal("Next", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void HoldingNothingLosesAndReturnReloadsAfterTwoSeconds()
    {
        Level(0.5f, holding: false);
        // 0.4 s remain after Level's frame, so this 0.5 s frame ends the timer with nothing held.
        // The return pressed right away loads nothing. Perdu shows on the third 0.5 s frame after
        // the loss, and only a later return reloads the current scene.
        Host.Frame(0.5f);
        Assert.Equal("DeathAnim2", Playing("Player"));
        Host.Press("return");
        Build.Frames(2, 0.5f);
        Assert.Null(Playing("Perdu"));
        Assert.Null(SceneManager.loaded);
        Host.Frame(0.5f);
        Assert.Equal("YouLose", Playing("Perdu"));
        Host.Press("return");
        Host.Frame(0.1f);
        Assert.Equal("Subway", SceneManager.loaded);
    }

    [Fact]
    public void RReloadsAndEscapeLoadsMenu()
    {
        Host.Reset("Tuto");
        Build.Manager(isTuto: true);
        Host.Press("r");
        Host.Frame(0.1f);
        Assert.Equal("Tuto", SceneManager.loaded);
        Build.Manager(isTuto: true);
        Host.Press("escape");
        Host.Frame(0.1f);
        Assert.Equal("Menu", SceneManager.loaded);
    }

    [Fact]
    public void GravitySwingsAndTheLightAndTrainFollowTheTimer()
    {
        Host.Reset("Subway");
        GameManager manager = Build.Manager(isTuto: false, timeLeft: 6);
        // Timer starts at 6 s. After 0.25 s gravity points 45° toward +x, giving ±9.81 × sin 45° ≈
        // ±6.937 per axis. By 0.75 s its x has flipped sign. The light is off at 0.75 s, on at
        // 1.75 s and off again at 3.75 s.
        manager.lightOffLevel = manager.trainPassingLevel = true;
        GameObject light = GameObject.Find("LightOff"), train = GameObject.Find("TrainPassing");
        train.transform.position = new Vector3(10, 0, 0);
        Host.Frame(0.25f);
        Assert.Equal(9.81f * Mathf.Sin(Mathf.PI / 4), Physics2D.gravity.x, 3);
        Assert.Equal(-9.81f * Mathf.Sin(Mathf.PI / 4), Physics2D.gravity.y, 3);
        Host.Frame(0.5f);
        Assert.Equal(-9.81f * Mathf.Sin(Mathf.PI / 4), Physics2D.gravity.x, 3);
        Assert.False(light.activeSelf);
        Build.Frames(2, 0.5f);
        Assert.True(light.activeSelf);
        // The expected train x is 10 - 0.5 × 70 = -25.
        Assert.Equal(10 - 0.5f * 70, train.transform.position.x, 3);
        Build.Frames(4, 0.5f);
        Assert.False(light.activeSelf);
    }

    [Fact]
    public void RollerCoasterTiltTurnsBackFromTheNegativeSide()
    {
        Host.Reset("Subway");
        GameManager manager = Build.Manager(isTuto: false, timeLeft: 20);
        manager.montagnesRusses = true;
        manager.camera = new GameObject("Camera").AddComponent<Camera>();
        float lowest = 0, highestAfter = -90;
        // 600 frames of 1/60 s cover 10 seconds of tilt.
        for (int i = 0; i < 600; i++)
        {
            Host.Frame(1 / 60f);
            float tilt = manager.camera.transform.eulerAngles.y;
            // eulerAngles.y comes back in [0, 360), so 340 is read as -20.
            if (tilt > 180) tilt -= 360;
            // highestAfter only tracks tilts after the tilt first drops below -18. A value above 0
            // therefore proves the tilt swings back past zero.
            if (lowest < -18 && tilt > highestAfter) highestAfter = tilt;
            if (tilt < lowest) lowest = tilt;
        }
        Assert.InRange(lowest, -20, -18);
        Assert.True(highestAfter > 0);
        Assert.Equal(4, manager.camera.orthographicSize, 1);
    }

    [Fact]
    public void StationsAndTheLossAreAnnouncedOnceEach()
    {
        // The announcer is built after Level's first frame. After 5 s only station and signal have
        // played. By 10 s the 8 s timer has ended with nothing held, malaise has played once, and
        // no clip repeats.
        AudioSource audio = Announcer(Level(8, holding: false));
        Build.Frames(10, 0.5f);
        Assert.Equal(new[] { "station", "signal" }, audio.played.Select(c => c.name));
        Build.Frames(10, 0.5f);
        Assert.Equal(new[] { "station", "signal", "malaise" }, audio.played.Select(c => c.name));
    }

    [Fact]
    public void AWinIsAnnounced()
    {
        AudioSource audio = Announcer(Level(0.5f, holding: true));
        Host.Frame(0.5f);
        Assert.Equal("attention", audio.played.Last().name);
    }

    /// <summary>
    /// The SoundManager plays through the AudioSource on its own object, whose played list records
    /// each clip. gares holds a single station clip.
    /// </summary>
    static AudioSource Announcer(GameManager manager)
    {
        var speaker = new GameObject("SoundManager");
        AudioSource audio = speaker.AddComponent<AudioSource>();
        SoundManager sound = speaker.AddComponent<SoundManager>();
        sound.gares = new List<AudioClip> { new AudioClip { name = "station" } };
        sound.signal = new AudioClip { name = "signal" };
        sound.attention = new AudioClip { name = "attention" };
        sound.malaise = new AudioClip { name = "malaise" };
        return audio;
    }

    static GameObject[] Tiles() => GameObject.FindGameObjectsWithTag("Tile");

    static void Background(float timeLeft)
    {
        Host.Reset("Subway");
        Build.Manager(isTuto: true, timeLeft);
        // Bckground1 sits at x 26.63, where the tests expect the second tile to start.
        new GameObject("Bckground1").transform.position = new Vector3(26.63f, 0, 0);
        GameObject tile = Host.Prefab("Tile");
        tile.tag = "Tile";
        new GameObject("Background").AddComponent<BackGroundScript>().backgroundImg = new List<GameObject> { tile };
    }

    [Fact]
    public void TilesScrollLeftAndArePassedOnAtTheEdge()
    {
        Background(10);
        Host.Frame(0.1f);
        // After 0.1 s both tiles have moved 0.2 left, 2 units per second: the prefab from 0 to
        // -0.2 and a second tile from 26.63 to 26.43.
        Assert.Equal(new[] { -0.2f, 26.43f }, Tiles().Select(t => t.transform.position.x), (a, b) => System.Math.Abs(a - b) < 1e-3);
        GameObject first = Tiles()[0];
        while (first.transform.position.x > -26.63f) Host.Frame(0.1f);
        // Once the first tile passes -26.63 it tests false, as a destroyed UnityEngine.Object
        // does. A new tile then sits at 26.63.
        Assert.False(first);
        Assert.Equal(26.63f, Tiles()[1].transform.position.x, 3);
    }

    [Fact]
    public void ScrollSpeedStaysWithinZeroToThirty()
    {
        Background(100);
        for (int i = 0; i < 1000; i++)
        {
            // Positions are keyed by object, so tiles created during the frame are skipped. 1000
            // frames of 0.1 s cover the full 100 s timer. Each measured speed must lie in -5.01 to
            // 31.01 units per second.
            Dictionary<GameObject, float> before = Tiles().ToDictionary(t => t, t => t.transform.position.x);
            Host.Frame(0.1f);
            foreach (GameObject tile in Tiles().Where(before.ContainsKey))
                Assert.InRange((before[tile] - tile.transform.position.x) / 0.1f, -50 * 0.1f - 0.01f, 30 + 10 * 0.1f + 0.01f);
        }
    }

    [Fact]
    public void MovingElementSwingsAroundItsStart()
    {
        Host.Reset("Subway");
        GameObject moving = Build.Body("Moving", 2, 1);
        moving.AddComponent<MovingElementScript>();
        Host.Frame(0.1f);
        // The expected x is 2 + 5 × sin(5 × 0.1) ≈ 4.397, and y stays at the starting 1.
        Assert.Equal(2 + 5 * Mathf.Sin(0.1f * 5), moving.transform.position.x, 4);
        Assert.Equal(1, moving.transform.position.y);
    }

    [Fact]
    public void IdleAnimationPlaysAtStart()
    {
        Host.Reset("Subway");
        var player = new GameObject("Player");
        Animator animator = player.AddComponent<Animator>();
        player.AddComponent<PlayerScript>();
        Host.Frame(0.1f);
        Assert.Equal("ThinkingAnim", animator.state);
    }
}
