// The start: plays the engine's part for one scene (Menu, Tuto or Subway). It builds the scene's
// objects with the project's scripts, runs frames at 60 a second through the stand-in engine with
// a short fixed input, reports contacts as the physics would, and prints what the scripts change.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Length of each frame in seconds; 60 frames make one second, and Play and At count time in it.
/// </summary>
static class Program
{
    const float Step = 1 / 60f;
    static int frame;
    /// <summary>
    /// Time comes from the frame count rather than a running sum, so it gathers no drift: frame 90
    /// gives 1.5 s. Read in an input callback it is the start of the coming frame; in a report it
    /// is the end of the frame just run.
    /// </summary>
    static float Now => frame * Step;
    /// <summary>
    /// Last text printed under each label passed to Watch, kept for the whole run.
    /// </summary>
    static readonly Dictionary<string, string> seen = new Dictionary<string, string>();

    static int Main(string[] args)
    {
        // Null when no argument is given, which ends in the usage message below.
        string scene = args.FirstOrDefault();
        // Reset comes before any object is built, because it unloads the scene and would drop
        // them; it also clears SceneManager.loaded so Play does not stop at once.
        Host.Reset(scene);
        if (scene == "Menu") Menu();
        else if (scene == "Tuto") Tuto();
        else if (scene == "Subway") Subway(args.Skip(1).FirstOrDefault() == "drop");
        else
        {
            Console.Error.WriteLine("usage: dotnet run --project example -- Menu|Tuto|Subway [drop]");
            return 2;
        }
        return 0;
    }

    static void Menu()
    {
        new GameObject("Config").AddComponent<ConfigScript>();
        Renderer[] panels = new[] { "levels", "credits", "options" }
            .Select(name => new GameObject(name).AddComponent<Renderer>()).ToArray();
        // All three panels start hidden, so the report shows only those that the button scripts
        // enable.
        foreach (Renderer panel in panels) panel.enabled = false;
        string[] buttons = { "ButtonJouer", "ButtonCredit", "ButtonOptions", "ButtonQuitter", "LaunchGame" };
        foreach (string button in buttons) new GameObject(button).AddComponent<ButtonClick>();
        Host.Hold("Fire1", true);
        // The pointer moves to the next button every half second while Fire1 stays held:
        // ButtonJouer from 0.0 s, ButtonCredit from 0.5 s, and on up to LaunchGame from 2.0 s.
        Play(3, () => Host.pointer = GameObject.Find(buttons[(int)(Now / 0.5f)]), () =>
        {
            Watch("cursor visible", Cursor.visible);
            Watch("pointer over, Fire1 held", Host.pointer.name);
            // Empty at first, so Watch stays silent until some panel is enabled.
            Watch("panels shown", string.Join(", ", panels.Where(p => p.enabled).Select(p => p.name)));
            Watch("quit asked", Application.quitAsked);
        });
    }

    static void Tuto()
    {
        // isTuto is set before the first frame, where the scripts' Start methods run.
        new GameObject("GameManager").AddComponent<GameManager>().isTuto = true;
        new GameObject("TutoManager").AddComponent<TutoManager>();
        var textTuto = new GameObject("TextTuto");
        // Five lines under TextTuto, read back by index in the order they were parented: 0 to 2
        // carry black Text, while 3 and 4 have no Text and start inactive.
        for (int i = 0; i < 5; i++)
        {
            var child = new GameObject("TextTuto" + i);
            child.transform.parent = textTuto.transform;
            if (i < 3) child.AddComponent<Text>().color = new Color(0, 0, 0);
            else child.SetActive(false);
        }
        GameObject[] hands = Arms();
        // barre lies under the left shoulder and handle under the right, at x -1 and 1 and y -2.
        GameObject barre = Body("barre", "Untagged", -1, -2), handle = Body("handle", "Untagged", 1, -2);
        Play(3, () =>
        {
            // Both buttons are held for the frames that start before 0.5 s (frames 0 to 29) and
            // are released from frame 30 on.
            Host.Hold("Fire1", Now < 0.5f);
            Host.Hold("Fire2", Now < 0.5f);
            Host.Axis("Horizontal", 1);
            Host.Axis("Vertical", 1);
            // Each contact happens once: At(1) is frame 60 and At(2) frame 120, with each hand
            // touching its bar at the bar's position.
            if (At(1)) Host.Contact(hands[0], barre, barre.transform.position);
            if (At(2)) Host.Contact(hands[1], handle, handle.transform.position);
        }, () =>
        {
            // frame is already 1 after the first frame, whose Start calls have built the arms.
            if (frame == 1) PrintArms();
            // Frame clears every force before the scripts run, so this is only what the last frame
            // added.
            Watch("force on PlayerLhand", hands[0].GetComponent<Rigidbody2D>().force);
            for (int i = 0; i < 3; i++)
                Watch("TextTuto line " + i, textTuto.transform.GetChild(i).GetComponent<Text>().color);
            for (int i = 3; i < 5; i++)
                Watch("TextTuto child " + i + " shown", textTuto.transform.GetChild(i).gameObject.activeSelf);
        });
    }

    static void Subway(bool drop)
    {
        var camera = new GameObject("Main Camera").AddComponent<Camera>();
        var manager = new GameObject("GameManager").AddComponent<GameManager>();
        // TimeLeft and the three level flags are set before Start runs in the first frame.
        manager.TimeLeft = 10;
        manager.lightOffLevel = manager.trainPassingLevel = manager.montagnesRusses = true;
        manager.camera = camera;
        var timer = new GameObject("TextTimer").AddComponent<Text>();
        var lightOff = new GameObject("LightOff");
        var train = new GameObject("TrainPassing");
        train.transform.position = new Vector3(30, 0, 0);
        Animator[] animators = new[] { "Player", "Win", "Perdu" }
            .Select(name => new GameObject(name).AddComponent<Animator>()).ToArray();
        // The Player Animator, animators[0], shares its object with PlayerScript.
        animators[0].gameObject.AddComponent<PlayerScript>();

        var speaker = new GameObject("SoundManager");
        AudioSource audio = speaker.AddComponent<AudioSource>();
        SoundManager sound = speaker.AddComponent<SoundManager>();
        sound.attention = Clip("attention");
        sound.malaise = Clip("malaise");
        sound.signal = Clip("signal");
        sound.terminus = Clip("terminus");
        // Each assignment stores a clip in its own field and yields it, so gares holds the very
        // clip objects held by those fields.
        sound.gares = new List<AudioClip> { (sound.bastille = Clip("bastille")), (sound.chatelet = Clip("chatelet")),
            (sound.laumiere = Clip("laumiere")), (sound.reuilly = Clip("reuilly")), (sound.stlazare = Clip("stlazare")) };

        new GameObject("Bckground1").transform.position = new Vector3(26.63f, 0, 0);
        var background = new GameObject("Background").AddComponent<BackGroundScript>();
        background.cam = camera;
        // The three tiles are prefabs outside the scene, so the report's search for the Tile tag
        // finds only the copies made with Instantiate, which keep the tag.
        background.backgroundImg = Enumerable.Range(1, 3).Select(i =>
        {
            GameObject tile = Host.Prefab("Tile" + i);
            tile.tag = "Tile";
            tile.AddComponent<SpriteRenderer>();
            return tile;
        }).ToList();

        GameObject[] hands = Arms();
        // Handhold1 and Handhold2 sit where the left and right hands start, at (-1, -1.5) and (1,
        // -1.5); Handhold3 at (4, 1) is one unit from the bot shoulder at (5, 1).
        GameObject[] holds = { Handhold("Handhold1", -1, -1.5f), Handhold("Handhold2", 1, -1.5f), Handhold("Handhold3", 4, 1) };
        holds[2].AddComponent<MovingElementScript>();
        GameObject botShoulder = Body("BotShoulder", "Untagged", 5, 1), bot = Body("BotHand", "Hand", 5, -1);
        bot.AddComponent<BotGrabScript>().shoulder = botShoulder;

        Play(14, () =>
        {
            // With drop, neither player hand ever grabs (here or at 7 s), while the bot still
            // grabs Handhold3 at 3 s.
            if (At(1) && !drop) Host.Contact(hands[0], holds[0], holds[0].transform.position);
            if (At(3)) Host.Contact(bot, holds[2], holds[2].transform.position);
            if (At(7) && !drop) Host.Contact(hands[1], holds[1], holds[1].transform.position);
            // The pressed key lasts one frame, because Frame clears it at its end, so only the
            // frame starting at 13 s sees return.
            if (At(13)) Host.Press("return");
        }, () =>
        {
            // Every 30th frame from frame 15 gives a line at t = 0.25 s, 0.75 s, 1.25 s and so on,
            // twice a second.
            if (frame % 30 == 15)
            {
                // eulerAngles gives 0..360, and angles past 180 are shown as negative, so 350
                // prints as -10.0.
                float tilt = camera.transform.eulerAngles.y;
                Console.WriteLine($"t={Now:0.00}s timer {timer.text} | gravity {Physics2D.gravity} | light off {lightOff.activeSelf}"
                    + $" | train x {train.transform.position.x:0.0} | camera tilt {(tilt > 180 ? tilt - 360 : tilt):0.0}"
                    + $" size {camera.orthographicSize:0.00} | tiles x {string.Join(" ", GameObject.FindGameObjectsWithTag("Tile").Select(t => t.transform.position.x.ToString("0.0")))}"
                    + $" | bot pull {bot.GetComponent<Rigidbody2D>().force}");
            }
            foreach (Animator animator in animators) Watch(animator.name + " plays", animator.state);
            Watch("announcements", string.Join(", ", audio.played.Select(c => c.name)));
            foreach (GameObject hold in holds) Watch(hold.name + " broken", hold.GetComponent<GrabbableItemScript>().isBroken);
            // The two player hands, then the bot hand, each listing the bodies its FixedJoint2D
            // components hold.
            foreach (GameObject hand in hands.Append(bot))
                Watch(hand.name + " joined to", string.Join(", ", hand.GetComponents<FixedJoint2D>().Select(j => j.connectedBody.name)));
        });
    }

    // Both player arms, built at start by SpawnJointScript from the prefabs; returns the hands.
    static GameObject[] Arms()
    {
        // Both arms share these two prefabs; being outside the scene, their own scripts never run.
        GameObject pivot = Host.Prefab("armPivot");
        pivot.AddComponent<Rigidbody2D>();
        pivot.AddComponent<SpringJoint2D>();
        GameObject fill = Host.Prefab("armRectangleFill");
        fill.transform.localScale = new Vector3(1, 0.25f, 1);
        fill.AddComponent<SpriteRenderer>();
        fill.AddComponent<ArmFillScript>();
        // Each side gives a letter for names, the x of its shoulder and hand, and a number for
        // keys: the left uses Grab1 and Fire1, the right Grab2 and Fire2. The shoulder sits at y 1
        // and the hand at y -1.5.
        return new[] { ("L", -1f, 1), ("R", 1f, 2) }.Select(side =>
        {
            GameObject shoulder = Body("Player" + side.Item1 + "shoulder", "Untagged", side.Item2, 1);
            GameObject hand = Body("Player" + side.Item1 + "hand", "Hand", side.Item2, -1.5f);
            hand.AddComponent<SpringJoint2D>();
            hand.AddComponent<SpriteRenderer>();
            CatchScript grab = hand.AddComponent<CatchScript>();
            grab.shoulder = shoulder;
            grab.key = "Grab" + side.Item3;
            grab.hand = new Sprite { name = "hand" };
            grab.closedHand = new Sprite { name = "closedHand" };
            hand.AddComponent<MouseScript>().key = "Fire" + side.Item3;
            SpawnJointScript arm = shoulder.AddComponent<SpawnJointScript>();
            arm.hand = hand;
            arm.armPivot = pivot;
            arm.armRectangleFill = fill;
            return hand;
        }).ToArray();
    }

    static void PrintArms()
    {
        foreach (SpawnJointScript arm in new[] { "PlayerLshoulder", "PlayerRshoulder" }.Select(n => GameObject.Find(n).GetComponent<SpawnJointScript>()))
        {
            Console.WriteLine($"arm of {arm.name}, {arm.nbsJoint} pivots:");
            // 2 * nbsJoint + 1 children are read; those with a SpringJoint2D print as pivots, the
            // rest as fills.
            for (int i = 0; i < 2 * arm.nbsJoint + 1; i++)
            {
                Transform part = arm.transform.GetChild(i);
                SpringJoint2D spring = part.GetComponent<SpringJoint2D>();
                ArmFillScript armFill = part.GetComponent<ArmFillScript>();
                // The cast to Vector2 drops z from the printed position.
                Console.WriteLine(spring != null
                    ? $"  pivot at {(Vector2)part.position}, spring to {spring.connectedBody.name}"
                    : $"  fill from {armFill.armPartOne.name} to {armFill.armPartTwo.name}: at {(Vector2)part.position}, angle {part.eulerAngles.z:0.0}, x scale {part.localScale.x:0.00}");
            }
            Console.WriteLine($"  {arm.hand.name} springs to {arm.hand.GetComponent<SpringJoint2D>().connectedBody.name}");
        }
    }

    static GameObject Body(string name, string tag, float x, float y)
    {
        var body = new GameObject(name) { tag = tag };
        body.transform.position = new Vector3(x, y, 0);
        // Every body gets a Rigidbody2D, so joints can connect to it and Collide can pass it on in
        // the collision.
        body.AddComponent<Rigidbody2D>();
        return body;
    }

    static GameObject Handhold(string name, float x, float y)
    {
        // A handhold is a body tagged Grabbable with a hinge and a GrabbableItemScript, whose
        // isBroken the Subway report reads.
        GameObject hold = Body(name, "Grabbable", x, y);
        hold.AddComponent<HingeJoint2D>();
        hold.AddComponent<GrabbableItemScript>();
        return hold;
    }

    static AudioClip Clip(string name) => new AudioClip { name = name };

    // Runs frames until the given time or until the scripts load a scene: input() feeds the frame
    // about to run, report() reads what it changed.
    static void Play(float seconds, Action input, Action report)
    {
        // The half-step margin keeps rounding in frame * Step from adding or losing a frame:
        // Play(3, ...) runs frames 0 to 179.
        while (Now < seconds - Step / 2)
        {
            // Input runs before Frame and frame++, so it sees the start time of the frame it
            // feeds.
            input();
            Host.Frame(Step);
            frame++;
            // The load has unloaded the old objects, so report is skipped and the run ends here.
            if (SceneManager.loaded != null)
            {
                Console.WriteLine($"t={Now:0.00}s scene loaded: {SceneManager.loaded}");
                return;
            }
            report();
        }
    }

    /// <summary>
    /// True for the single frame that starts within half a step of the time, so At(1) is frame 60;
    /// the margin absorbs rounding in frame * Step.
    /// </summary>
    static bool At(float time) => Math.Abs(Now - time) < Step / 2;

    // Prints a value when it changes.
    static void Watch(string what, object value)
    {
        string text = value?.ToString() ?? "";
        // A known label prints only when its text changes, and a new one prints unless its text is
        // empty. For example, a first Watch(x, false) prints False, while a first Watch(x, "")
        // prints nothing; either is remembered.
        if (seen.TryGetValue(what, out string old) ? old == text : text == "") { seen[what] = text; return; }
        seen[what] = text;
        Console.WriteLine($"t={Now:0.00}s {what}: {text}");
    }
}
