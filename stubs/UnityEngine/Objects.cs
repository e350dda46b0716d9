// Stand-in for the Unity engine's object model (UnityEngine.Object, GameObject, Component,
// Transform, RectTransform, Behaviour, MonoBehaviour). No engine runs here: Engine.cs drives these.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }

        /// <summary>Copies a GameObject (a prefab from Resources or a live object) into the scene.</summary>
        public static T Instantiate<T>(T original) where T : Object
        {
            // Only GameObjects can be copied in this stub: a component or other Object fails the
            // cast and throws, while Unity also clones components and returns the copy's
            // component.
            GameObject copy = ((GameObject)(Object)original).Clone();
            copy.name = original.name + "(Clone)";
            Engine.AddRoot(copy);
            return (T)(Object)copy;
        }

        /// <summary>Destroys a GameObject at the end of the frame.</summary>
        public static void Destroy(Object obj)
        {
            // Anything but a GameObject is ignored in this stub, whereas Unity's Destroy also
            // removes a single component.
            if (obj is GameObject go && !Engine.destroyQueue.Contains(go)) Engine.destroyQueue.Add(go);
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool live, destroyed;
        bool active = true;

        /// <summary>A new object in the scene, as in the engine.</summary>
        public GameObject(string name) : this(name, true) { }

        /// <summary>Prefab parts and copies start outside the scene.</summary>
        internal GameObject(string name, bool inScene)
        {
            this.name = name;
            // Every object gets a RectTransform as its first component here, while Unity gives a
            // plain Transform to objects made with new GameObject.
            AddComponent(typeof(RectTransform));
            if (inScene) Engine.AddRoot(this);
        }

        public Transform transform => (Transform)components[0];
        public bool activeSelf => active;
        public bool activeInHierarchy => live && !destroyed && active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (active == value) return;
            active = value;
            Engine.Refresh(this);
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        internal Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type);
            c.gameObject = this;
            components.Add(c);
            Engine.Refresh(this);
            return c;
        }

        /// <summary>Active objects by name anywhere, or by a path of names from a root.</summary>
        public static GameObject Find(string name)
        {
            string[] parts = name.Trim('/').Split('/');
            if (parts.Length == 1) return Engine.AllActive().FirstOrDefault(t => t.name == name)?.gameObject;
            return Match(Engine.roots, parts, 0);
        }

        static GameObject Match(IEnumerable<Transform> level, string[] parts, int i)
        {
            foreach (Transform t in level.ToList())
            {
                if (t.name != parts[i] || !t.gameObject.activeInHierarchy) continue;
                GameObject found = i == parts.Length - 1 ? t.gameObject : Match(t.children, parts, i + 1);
                if (found != null) return found;
            }
            return null;
        }

        internal GameObject Clone()
        {
            GameObject copy = new GameObject(name, false) { active = active };
            copy.transform.localPosition = transform.localPosition;
            copy.transform.localScale = transform.localScale;
            copy.transform.localRotation = transform.localRotation;
            // Only component types and enabled flags are copied, so a clone's Image sprite, Text
            // text and similar fields start at their defaults, unlike Unity, which copies
            // serialized field values.
            foreach (Component c in components.Skip(1))
            {
                Component n = copy.AddComponent(c.GetType());
                if (c is Behaviour b) ((Behaviour)n).enabled = b.enabled;
            }
            foreach (Transform child in transform.children) child.gameObject.Clone().transform.SetParent(copy.transform, false);
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        /// <summary>Components of this object and its descendants, skipping inactive objects.</summary>
        public T[] GetComponentsInChildren<T>()
        {
            var found = new List<T>();
            void Collect(Transform t)
            {
                if (!t.gameObject.activeInHierarchy) return;
                found.AddRange(t.gameObject.components.OfType<T>());
                foreach (Transform child in t.children) Collect(child);
            }
            Collect(transform);
            return found.ToArray();
        }
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        public Transform parent { get; private set; }
        public Vector3 localPosition { get; set; }
        public Vector3 localScale { get; set; } = Vector3.one;
        public Quaternion localRotation { get; set; }

        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        /// <summary>
        /// Matches one direct child by name, while Unity's Transform.Find also follows
        /// slash-separated paths.
        /// </summary>
        public Transform Find(string n) => children.FirstOrDefault(c => c.name == n);
        /// <summary>
        /// A root object has no parent, so this throws in the stub, while Unity reorders root
        /// objects too.
        /// </summary>
        public void SetSiblingIndex(int index) { parent.children.Remove(this); parent.children.Insert(index, this); }
        public void SetAsLastSibling() => SetSiblingIndex(parent.childCount - 1);

        /// <summary>Moves under a new parent, keeping the world position and scale.</summary>
        public void SetParent(Transform p) => SetParent(p, true);

        internal void SetParent(Transform p, bool worldPositionStays)
        {
            Vector3 world = WorldPosition(), scale = WorldScale();
            (parent != null ? parent.children : Engine.roots).Remove(this);
            parent = p;
            if (p != null) p.children.Add(this);
            else if (gameObject.live) Engine.roots.Add(this);
            if (worldPositionStays && p != null)
            {
                Vector3 pw = p.WorldPosition(), ps = p.WorldScale();
                localPosition = new Vector3(Div(world.x - pw.x, ps.x), Div(world.y - pw.y, ps.y), Div(world.z - pw.z, ps.z));
                localScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
            }
            Engine.SetLive(gameObject, p == null ? gameObject.live : p.gameObject.live);
            Engine.Refresh(gameObject);
        }

        static float Div(float a, float b) => b == 0 ? 0 : a / b;

        internal Vector3 WorldScale()
        {
            Vector3 s = parent == null ? Vector3.one : parent.WorldScale();
            return new Vector3(s.x * localScale.x, s.y * localScale.y, s.z * localScale.z);
        }

        internal Vector3 WorldPosition()
        {
            if (parent == null) return localPosition;
            Vector3 s = parent.WorldScale();
            return parent.WorldPosition() + new Vector3(s.x * localPosition.x, s.y * localPosition.y, s.z * localPosition.z);
        }
    }

    /// <summary>Every transform here is a RectTransform: all objects are UI.</summary>
    public class RectTransform : Transform { }

    public class Behaviour : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, on, started;

        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
        public void StopAllCoroutines() => Engine.coroutines.RemoveAll(c => c.owner == this);

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            Engine.invokes.Add(new Engine.Invoke { owner = this, method = methodName, next = Time.time + time, rate = repeatRate });
        }

        public void CancelInvoke() => Engine.invokes.RemoveAll(i => i.owner == this);
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal object wait;
        internal int frame;
        internal float until;
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class AsyncOperation
    {
        public float progress { get; internal set; }
        public bool isDone { get; internal set; }
        public bool allowSceneActivation { get; set; } = true;
    }

    /// <summary>Blank placeholder art: there are no pictures here, only their names.</summary>
    public class Sprite : Object { }

    /// <summary>Blank placeholder sound: there are no sounds here, only their names.</summary>
    public class AudioClip : Object { }

    public class Camera : Behaviour { }
}
