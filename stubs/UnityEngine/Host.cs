// Stand-in for the Unity engine: the host side that the player loop, the input devices and the
// physics fill in the engine. src/ never calls it; tests and example/ do.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Host
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> doomed = new List<Object>();
        public static GameObject pointer;  // the object under the mouse pointer

        // Starts afresh with an empty scene of this name.
        public static void Reset(string scene)
        {
            SceneManager.LoadScene(scene);
            SceneManager.loaded = null;
            doomed.Clear();
            Input.held.Clear();
            Input.pressed.Clear();
            Input.axes.Clear();
            Time.time = 0;
            Physics2D.gravity = new Vector2(0, -9.81f);
            Cursor.visible = true;
            Application.quitAsked = false;
            pointer = null;
        }

        // An object outside the scene, to be cloned with Instantiate.
        public static GameObject Prefab(string name)
        {
            var prefab = new GameObject(name);
            objects.Remove(prefab);
            return prefab;
        }

        public static void Hold(string button, bool down)
        {
            if (down) Input.held.Add(button);
            else Input.held.Remove(button);
        }

        public static void Press(string key) => Input.pressed.Add(key);  // for the next frame
        public static void Axis(string axis, float value) => Input.axes[axis] = value;

        public static void Contact(GameObject a, GameObject b, Vector2 point)
        {
            Collide(a, b, point);
            Collide(b, a, point);
        }

        static void Collide(GameObject self, GameObject other, Vector2 point)
        {
            var hit = new Collision2D
            {
                gameObject = other,
                rigidbody = other.GetComponent<Rigidbody2D>(),
                contacts = new[] { new ContactPoint2D { point = point } }
            };
            foreach (MonoBehaviour script in self.GetComponents<MonoBehaviour>())
                Send(script, "OnCollisionEnter2D", hit);
        }

        public static void Frame(float step)
        {
            Time.deltaTime = step;
            Time.time += step;
            foreach (Rigidbody2D body in Live().SelectMany(o => o.GetComponents<Rigidbody2D>()))
                body.force = default;
            List<MonoBehaviour> fresh;
            while ((fresh = Scripts().Where(s => !s.started).ToList()).Count > 0)
                foreach (MonoBehaviour script in fresh)
                {
                    script.started = true;
                    Send(script, "Start");
                }
            // FixedUpdate is sent once per frame here, with the same step as Update; Unity runs it
            // on its own fixed timestep, zero or more times per frame.
            foreach (string message in new[] { "FixedUpdate", "Update" })
                foreach (MonoBehaviour script in Scripts())
                    if (Runs(script)) Send(script, message);
            // OnMouseOver goes to the scripts on the pointer object whatever its components are;
            // Unity sends it only to objects with a collider.
            if (pointer != null)
                foreach (MonoBehaviour script in pointer.GetComponents<MonoBehaviour>())
                    if (Runs(script)) Send(script, "OnMouseOver");
            foreach (Object obj in doomed)
            {
                obj.destroyed = true;
                if (obj is Component component) component.gameObject.components.Remove(component);
                else objects.Remove((GameObject)obj);
            }
            doomed.Clear();
            Input.pressed.Clear();
        }

        internal static void Unload()
        {
            foreach (GameObject obj in objects) obj.destroyed = true;
            objects.Clear();
        }

        internal static IEnumerable<GameObject> Live() => objects.Where(o => o.activeInHierarchy).ToList();

        static List<MonoBehaviour> Scripts() => Live().SelectMany(o => o.GetComponents<MonoBehaviour>()).Where(Runs).ToList();

        static bool Runs(MonoBehaviour script) => script.enabled && !script.gameObject.destroyed && script.gameObject.activeInHierarchy;

        // Messages are found by name on the script's class, private ones too.
        static void Send(MonoBehaviour script, string message, params object[] args)
        {
            try
            {
                script.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                    ?.Invoke(script, args);
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Throw(e.InnerException);
            }
        }
    }
}
