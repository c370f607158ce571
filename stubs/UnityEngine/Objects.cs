// Stand-in for the Unity engine's objects: Object, GameObject, Component, Behaviour, MonoBehaviour,
// Transform and RectTransform, with Unity's lifetime rules (fake null, delayed Destroy, Instantiate copies).
// Written for this project from the callers in src/ and shared/STANDIN.md; it draws nothing.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        static int next_id;
        internal readonly int id = ++next_id;
        internal bool destroyed;
        string object_name = "";

        public virtual string name { get => object_name; set => object_name = value; }

        static bool Dead(Object o) => o is null || o.destroyed;

        // A destroyed object compares equal to null, as in Unity.
        public static bool operator ==(Object a, Object b)
        {
            bool a_dead = Dead(a), b_dead = Dead(b);
            return a_dead || b_dead ? a_dead && b_dead : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        public static implicit operator bool(Object o) => !Dead(o);

        /// <summary>
        /// This is reference equality; Unity's Equals treats a destroyed object as equal to null
        /// the way == does, so a destroyed object's Equals(null) is false here and true in Unity.
        /// </summary>
        public override bool Equals(object other) => base.Equals(other);

        public override int GetHashCode() => id;

        public static void Destroy(Object obj, float t = 0f) => Engine.Destroy(obj, t);

        public static void DontDestroyOnLoad(Object obj)
        {
            GameObject go = obj as GameObject ?? (obj as Component)?.gameObject;
            if (!(go is null)) go.keep = true;
        }

        public static T Instantiate<T>(T original) where T : Object => Engine.Instantiate(original, null, null);

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object =>
            Engine.Instantiate(original, position, rotation);
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true, in_scene, keep;
        public string tag = "Untagged";
        public int layer;
        public Transform transform;

        public GameObject(string name) : this(name, true, true) { }

        internal GameObject(string name, bool in_scene, bool with_transform)
        {
            this.name = name;
            this.in_scene = in_scene;
            if (with_transform) Attach(transform = new Transform());
            if (in_scene) Engine.scene.Add(this);
        }

        public bool activeSelf => active;

        public void SetActive(bool value)
        {
            if (active == value) return;
            active = value;
            if (value) Engine.Awake(this);
        }

        public bool CompareTag(string t) => tag == t;

        public T GetComponent<T>()
        {
            foreach (Component c in components)
                if (c is T found) return found;
            return default;
        }

        public T AddComponent<T>() where T : Component
        {
            T c = Activator.CreateInstance<T>();
            if (c is Transform t)
            {
                // A RectTransform takes the place of the plain Transform.
                Engine.CopyFields(transform, t, new Dictionary<Object, Object>());
                components[components.IndexOf(transform)] = t;
                t.gameObject = this;
                transform = t;
                return c;
            }
            Attach(c);
            Engine.Awake(this);
            return c;
        }

        internal void Attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
        }

        internal bool Live => !destroyed && in_scene && active;

        public static GameObject Find(string name) => Engine.Live().FirstOrDefault(g => g.name == name);

        public static GameObject FindWithTag(string tag) => FindGameObjectWithTag(tag);

        public static GameObject FindGameObjectWithTag(string tag) => Engine.Live().FirstOrDefault(g => g.tag == tag);

        public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.Live().Where(g => g.tag == tag).ToArray();
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public bool CompareTag(string t) => gameObject.CompareTag(t);
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Quaternion rotation = Quaternion.identity;
        public Vector3 localScale = new Vector3(1, 1, 1);
        /// <summary>
        /// Setting parent here only stores the reference; Unity re-parents the transform, and the
        /// child's position then follows the parent.
        /// </summary>
        public Transform parent;

        public Vector3 up => rotation * new Vector3(0, 1, 0);
        public Vector3 right => rotation * new Vector3(1, 0, 0);

        public void Rotate(float x, float y, float z) => rotation = Quaternion.Multiply(rotation, Quaternion.Euler(x, y, z));

        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            Quaternion q = Quaternion.AngleAxis(angle, axis);
            position = point + q * (position - point);
            rotation = Quaternion.Multiply(q, rotation);
        }
    }

    public class RectTransform : Transform
    {
        /// <summary>
        /// Unity measures anchoredPosition3D from the anchors inside the parent rect; here it reads
        /// and writes the world position directly.
        /// </summary>
        public Vector3 anchoredPosition3D { get => position; set => position = value; }
    }

    public class TooltipAttribute : Attribute
    {
        public TooltipAttribute(string tooltip) { }
    }

    public class HideInInspector : Attribute { }

    public class SerializeField : Attribute { }
}
