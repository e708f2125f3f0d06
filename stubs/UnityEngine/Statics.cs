// Stand-in for the Unity engine: time, input, gravity, cursor, application, log, UI text and scenes.
// The host side (Host.cs) sets what the player loop and the devices would.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
    }

    public enum KeyCode { Return }

    public static class Input
    {
        internal static readonly HashSet<string> held = new HashSet<string>(), pressed = new HashSet<string>();
        internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        public static bool GetButton(string buttonName) => held.Contains(buttonName);
        public static float GetAxis(string axisName) => axes.GetValueOrDefault(axisName);
        public static bool GetKeyDown(string name) => pressed.Contains(name);
        public static bool GetKeyDown(KeyCode key) => GetKeyDown(key.ToString().ToLowerInvariant());
    }

    public static class Physics2D
    {
        public static Vector2 gravity = new Vector2(0, -9.81f);
    }

    public static class Cursor
    {
        public static bool visible = true;
    }

    public static class Application
    {
        public static bool quitAsked;  // the process goes on
        public static void Quit() => quitAsked = true;
    }

    public static class Debug
    {
        public static void Log(object message) => System.Console.WriteLine(message);
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text;
        public Color color;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    public static class SceneManager
    {
        static string active;
        public static string loaded;  // the scene that the scripts loaded last, for the host

        public static void LoadScene(string sceneName)
        {
            Host.Unload();
            active = loaded = sceneName;
        }

        public static Scene GetActiveScene() => new Scene { name = active };
    }
}
