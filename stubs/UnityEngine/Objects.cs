// Stand-in for the Unity engine: objects, components and transforms, with Unity's life cycle
// (Awake, OnEnable, Start, Update, FixedUpdate, OnDisable, OnDestroy) driven by Host's frame loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        string objectName;
        public virtual string name { get => objectName; set => objectName = value; }

        static bool Alive(Object o) => o is not null && !o.destroyed;
        /// <summary>A destroyed object equals null, as in Unity.</summary>
        public static bool operator ==(Object a, Object b) => Alive(a) || Alive(b) ? ReferenceEquals(a, b) : true;
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => Alive(o);
        public override string ToString() => name;

        public static void Destroy(Object obj, float t = 0) { if (obj is not null) Host.destroyQueue.Add((obj, Time.now + t)); }
        public static void DontDestroyOnLoad(Object target) { ((target as Component)?.gameObject ?? (GameObject)target).kept = true; }
        /// <summary>Only prefabs (from Resources.Load or a prefab field) are instantiated: a new copy from the host's builder.</summary>
        public static T Instantiate<T>(T original) where T : Object
        {
            GameObject copy = null;
            Host.Build(() => copy = ((GameObject)(Object)original).builder());
            return (T)(Object)copy;
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal Func<GameObject> builder;
        internal bool kept;
        public string tag = "Untagged";
        public bool activeSelf { get; private set; } = true;
        public Transform transform { get; }

        public GameObject() : this("New Game Object") { }
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            transform = components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
            Attach(transform);
            Host.objects.Add(this);
            foreach (Type type in components) if (type != typeof(RectTransform)) AddComponent(type);
        }
        internal GameObject(string path, Func<GameObject> builder)
        {
            name = path;
            this.builder = builder;
        }

        public bool activeInHierarchy => activeSelf && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type);
            Attach(c);
            if (c is MonoBehaviour m) Host.Wake(m);
            return c;
        }
        void Attach(Component c) { c.gameObject = this; components.Add(c); }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        public void SetActive(bool value)
        {
            bool was = activeInHierarchy;
            activeSelf = value;
            if (was != activeInHierarchy) Activate(value);
        }
        void Activate(bool on)
        {
            foreach (MonoBehaviour m in components.OfType<MonoBehaviour>().ToList())
            {
                if (on) Host.Wake(m);
                else if (m.awake && m.enabled) Host.Call(m, "OnDisable");
            }
            foreach (Transform child in transform.children.ToList())
                if (child.gameObject.activeSelf) child.gameObject.Activate(on);
        }

        /// <summary>
        /// A tag that is not defined gives an empty array in this stub, unlike Unity, which throws;
        /// inactive objects are left out in both.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag) => Host.objects.Where(g => g.tag == tag && g.activeInHierarchy).ToArray();

        public void SendMessage(string methodName, object value = null)
        {
            foreach (MonoBehaviour m in components.OfType<MonoBehaviour>().ToList()) Host.Call(m, methodName, value);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;
        public bool enabled
        {
            get => isEnabled;
            set
            {
                if (isEnabled == value) return;
                isEnabled = value;
                if (this is MonoBehaviour m && m.awake && gameObject.activeInHierarchy) Host.Call(m, value ? "OnEnable" : "OnDisable");
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awake, started;
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine c = new Coroutine { owner = this, routine = routine };
            Host.coroutines.Add(c);
            Host.Step(c);
            return c;
        }
    }

    public class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal double resumeAt;
        internal int frame;
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class ScriptableObject : Object
    {
        /// <summary>
        /// Needs a public parameterless constructor, which Unity's CreateInstance&lt;T&gt; does not
        /// ask for.
        /// </summary>
        public static T CreateInstance<T>() where T : ScriptableObject, new() => new T();
    }

    public class Transform : Component
    {
        Vector3 position0, euler0, scale0 = Vector3.one;
        internal readonly List<Transform> children = new List<Transform>();
        public Transform parent { get; private set; }
        public bool hasChanged { get; set; } = true;

        public Vector3 localPosition { get => position0; set { position0 = value; hasChanged = true; } }
        public Vector3 localEulerAngles { get => euler0; set { euler0 = value; hasChanged = true; } }
        public Vector3 localScale { get => scale0; set { scale0 = value; hasChanged = true; } }

        /// <summary>World values; rotation is about z only, as in this 2D game.</summary>
        public Vector3 position
        {
            get => parent is null ? localPosition : parent.TransformPoint(localPosition);
            set => localPosition = parent is null ? value : parent.InverseTransformPoint(value);
        }
        public Vector3 eulerAngles
        {
            get => parent is null ? localEulerAngles : localEulerAngles + new Vector3(0, 0, parent.eulerAngles.z);
            set => localEulerAngles = parent is null ? value : value - new Vector3(0, 0, parent.eulerAngles.z);
        }

        static Vector3 Rotate(Vector3 v, float degrees)
        {
            double a = degrees * Math.PI / 180, c = Math.Cos(a), s = Math.Sin(a);
            return new Vector3((float)(v.x * c - v.y * s), (float)(v.x * s + v.y * c), v.z);
        }
        static float Divide(float a, float b) => b == 0 ? 0 : a / b;
        Vector3 TransformPoint(Vector3 p)
        {
            Vector3 q = Rotate(Vector3.Scale(p, localScale), localEulerAngles.z) + localPosition;
            return parent is null ? q : parent.TransformPoint(q);
        }
        Vector3 InverseTransformPoint(Vector3 p)
        {
            if (parent is not null) p = parent.InverseTransformPoint(p);
            p = Rotate(p - localPosition, -localEulerAngles.z);
            return new Vector3(Divide(p.x, localScale.x), Divide(p.y, localScale.y), Divide(p.z, localScale.z));
        }

        /// <summary>Keeps the world position and rotation, as Unity's default does.</summary>
        public void SetParent(Transform newParent)
        {
            Vector3 p = position, e = eulerAngles;
            parent?.children.Remove(this);
            parent = newParent;
            newParent?.children.Add(this);
            position = p;
            eulerAngles = e;
        }
        public Transform GetChild(int index) => children[index];
        public int childCount => children.Count;
        /// <summary>
        /// A root object always gives 0 here; in Unity a root's index is its place among the
        /// scene's root objects.
        /// </summary>
        public int GetSiblingIndex() => parent is null ? 0 : parent.children.IndexOf(this);
        public void Translate(Vector3 translation, Space relativeTo = Space.Self)
        {
            position += relativeTo == Space.Self ? Rotate(translation, eulerAngles.z) : translation;
        }
    }

    /// <summary>The transform of a UI object; the anchored position is its local x and y.</summary>
    public class RectTransform : Transform
    {
        Vector2 size;
        public Vector2 anchoredPosition
        {
            get => localPosition;
            set => localPosition = new Vector3(value.x, value.y, localPosition.z);
        }
        public Vector2 sizeDelta { get => size; set { size = value; hasChanged = true; } }
        /// <summary>
        /// Always centered on the local origin, as with Unity's default pivot; this stub has no
        /// pivot to move it.
        /// </summary>
        public Rect rect => new Rect(-size.x / 2, -size.y / 2, size.x, size.y);
    }

    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
    /// <summary>
    /// These attributes keep none of their arguments, unlike Unity's, which store them in public
    /// fields for the editor.
    /// </summary>
    public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    public class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
    public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
    public class ContextMenu : Attribute { public ContextMenu(string itemName) { } }
    public class ExecuteInEditMode : Attribute { }
}
