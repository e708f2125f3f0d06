// Stand-in for the Unity engine: objects, the loaded scene and the components that src/ uses.
// What the engine would simulate (physics, rendering, sound) is only recorded, for the host to read.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        public virtual string name { get; set; }

        // Done at the end of the frame, as the engine does.
        public static void Destroy(Object obj) => Host.doomed.Add(obj);

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var copy = new GameObject(original.name + "(Clone)") { tag = original.tag };
            copy.SetActive(original.activeSelf);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            copy.transform.localScale = original.transform.localScale;
            // Only the object's own components are copied here, not its children; Unity copies the
            // whole hierarchy.
            foreach (Component component in original.components)
                copy.Attach((Component)component.MemberwiseClone());
            return copy;
        }

        public static implicit operator bool(Object obj) => obj != null && !obj.destroyed;
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        public string tag = "Untagged";
        public Transform transform { get; }
        public GameObject gameObject => this;
        public bool activeSelf { get; private set; } = true;
        internal bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        // A new object joins the loaded scene.
        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            Host.objects.Add(this);
        }

        /// <summary>
        /// The Transform is not in the component list, so GetComponent&lt;Transform&gt;() gives
        /// null here, while Unity returns the object's Transform.
        /// </summary>
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();
        public T AddComponent<T>() where T : Component, new() => (T)Attach(new T());
        public void SetActive(bool value) => activeSelf = value;

        internal Component Attach(Component component)
        {
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public static GameObject Find(string name) => Host.Live().FirstOrDefault(o => o.name == name);
        /// <summary>
        /// A tag that no object uses gives an empty array here; Unity throws for a tag not defined
        /// in the project.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag) => Host.Live().Where(o => o.tag == tag).ToArray();
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T[] GetComponents<T>() => gameObject.GetComponents<T>();
    }

    // Positions are kept in world space; no script here moves a parent with children.
    public class Transform : Component
    {
        readonly List<Transform> children = new List<Transform>();
        Transform parentTransform;
        public Vector3 position;
        public Quaternion rotation = Quaternion.identity;
        public Vector3 localScale = new Vector3(1, 1, 1);
        public Vector3 eulerAngles => rotation.EulerDegrees();

        public Transform parent
        {
            get => parentTransform;
            set
            {
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
            }
        }

        public Transform GetChild(int index) => children[index];

        public void Translate(Vector3 translation)
        {
            Vector3 move = rotation * translation;
            position = new Vector3(position.x + move.x, position.y + move.y, position.z + move.z);
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;
    }

    public class Rigidbody2D : Component
    {
        public Vector2 force;  // the forces added during the last frame
        public void AddForce(Vector2 added) => force = force + added;
        /// <summary>
        /// MovePosition sets the position at once here; Unity moves the body during the next
        /// physics step.
        /// </summary>
        public void MovePosition(Vector2 position) => transform.position = position;
    }

    public class FixedJoint2D : Behaviour
    {
        public Vector2 anchor;
        public Rigidbody2D connectedBody;
    }

    public class SpringJoint2D : Behaviour
    {
        public Rigidbody2D connectedBody;
    }

    public class HingeJoint2D : Behaviour { }

    public struct ContactPoint2D
    {
        public Vector2 point;
    }

    public class Collision2D
    {
        public GameObject gameObject;
        public Rigidbody2D rigidbody;
        public ContactPoint2D[] contacts;
    }

    public class Renderer : Behaviour { }

    public class SpriteRenderer : Renderer
    {
        public Color color = new Color(1, 1, 1);
        public Sprite sprite;
    }

    public class Sprite : Object { }

    public class AudioClip : Object { }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
    }

    public class Animator : Behaviour
    {
        public string state;  // the state played last
        public void Play(string stateName) => state = stateName;
    }

    public class AudioSource : Behaviour
    {
        public readonly List<AudioClip> played = new List<AudioClip>();
        public void PlayOneShot(AudioClip clip, float volume) => played.Add(clip);
    }

    public class HideInInspector : System.Attribute { }
}
