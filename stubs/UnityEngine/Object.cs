// Stand-in for the Unity engine, which is not rebuilt: Object, GameObject, Component and Transform with just
// the members that the game's scripts call. 2D only: a transform turns about z.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal virtual bool Dead => false;

        // As in Unity, a destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b) => ReferenceEquals(a is null || a.Dead ? null : a, b is null || b.Dead ? null : b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => base.Equals(other);
        public override int GetHashCode() => base.GetHashCode();

        // A copy of original with its components and children, placed under parent at its own local position.
        public static GameObject Instantiate(GameObject original, Transform parent)
        {
            GameObject copy = original.Copy(parent);
            copy.Wake();
            return copy;
        }

        // Takes effect at the end of the frame.
        public static void Destroy(Object obj) => Engine.destroying.Add((GameObject)obj);
        /// <summary>
        /// This also takes only a GameObject, whereas Unity accepts a component and keeps its
        /// object.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) => ((GameObject)target).kept = true;
        public static Object FindObjectOfType(Type type) => Engine.Live().SelectMany(g => g.components).FirstOrDefault(type.IsInstanceOfType);
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public bool activeSelf { get; private set; } = true;
        public Transform transform { get; }
        internal List<Component> components = new List<Component>();
        internal bool destroyed, kept;
        internal override bool Dead => destroyed;

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            Engine.objects.Add(this);
        }

        public GameObject gameObject => this;
        public bool activeInHierarchy => activeSelf && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            activeSelf = value;
            Wake();
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            Wake();
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T[] GetComponentsInChildren<T>() => Tree().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToArray();
        /// <summary>
        /// The name must match exactly, whereas Unity also accepts a path with slashes.
        /// </summary>
        public static GameObject Find(string name) => Engine.Live().FirstOrDefault(g => g.name == name);
        /// <summary>
        /// An unused tag gives null here, unlike Unity, which throws for a tag not defined in its
        /// tag list.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) => Engine.Live().FirstOrDefault(g => g.tag == tag);
        public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.Live().Where(g => g.tag == tag).ToArray();

        internal IEnumerable<GameObject> Tree() => new[] { this }.Concat(transform.children.SelectMany(t => t.gameObject.Tree()));

        // Awake, once, for each behaviour of this object and its children that is now active.
        internal void Wake()
        {
            if (!activeInHierarchy)
                return;
            foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().Where(b => !b.awoken).ToList())
            {
                b.awoken = true;
                b.Call("Awake");
            }
            foreach (Transform child in transform.children.ToList())
                child.gameObject.Wake();
        }

        internal GameObject Copy(Transform parent)
        {
            GameObject copy = new GameObject(name + "(Clone)") { tag = tag, activeSelf = activeSelf };
            copy.transform.localPosition = transform.localPosition;
            copy.transform.localEulerAngles = transform.localEulerAngles;
            copy.transform.Attach(parent);
            foreach (Component c in components.Skip(1))
            {
                // This is a shallow copy: fields pointing at objects inside the original still
                // point there. Unity's Instantiate redirects such references to the matching parts
                // of the copy.
                Component k = c.Clone();
                k.gameObject = copy;
                copy.components.Add(k);
            }
            foreach (Transform child in transform.children.ToList())
                child.gameObject.Copy(copy.transform);
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        internal override bool Dead => gameObject.destroyed;

        internal Component Clone()
        {
            Component c = (Component)MemberwiseClone();
            if (c is MonoBehaviour b)
                b.awoken = b.started = false;
            return c;
        }
    }

    public class Transform : Component
    {
        public Vector3 localPosition;
        private float angle;
        private Transform _parent;
        internal List<Transform> children = new List<Transform>();

        // Kept within 0..360 degrees, as Unity reports it.
        public Vector3 localEulerAngles
        {
            get => new Vector3(0, 0, angle);
            set => angle = (value.z % 360 + 360) % 360;
        }

        private float worldAngle => angle + (_parent is null ? 0 : _parent.worldAngle);

        public Vector3 position
        {
            get => _parent is null ? localPosition : _parent.position + Turn(localPosition, _parent.worldAngle);
            set => localPosition = _parent is null ? value : Turn(value - _parent.position, -_parent.worldAngle);
        }

        // Setting the parent keeps the world position and heading.
        public Transform parent
        {
            get => _parent;
            set
            {
                Vector3 p = position;
                float a = worldAngle;
                Attach(value);
                position = p;
                localEulerAngles = new Vector3(0, 0, a - (value is null ? 0 : value.worldAngle));
            }
        }

        internal void Attach(Transform p)
        {
            _parent?.children.Remove(this);
            _parent = p;
            p?.children.Add(this);
        }

        /// <summary>
        /// The x and y angles are ignored, whereas Unity turns about all three axes.
        /// </summary>
        public void Rotate(float xAngle, float yAngle, float zAngle) => localEulerAngles = new Vector3(0, 0, angle + zAngle);

        // Moves along the object's own axes.
        public void Translate(Vector3 translation) => position = position + Turn(translation, worldAngle);

        private static Vector3 Turn(Vector3 v, float degrees)
        {
            double r = degrees * Math.PI / 180;
            float c = (float)Math.Cos(r), s = (float)Math.Sin(r);
            return new Vector3(v.x * c - v.y * s, v.x * s + v.y * c, v.z);
        }
    }
}
