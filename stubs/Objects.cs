// Stand-in for the Unity engine (not Unity's code): objects, components, the transform
// hierarchy, coroutines and the inspector attributes. Host.cs runs their life cycle.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        public virtual string name { get; set; }

        static bool Alive(Object o) => !(o is null) && !o.destroyed;
        /// <summary>A destroyed object compares equal to null, as in the engine.</summary>
        public static bool operator ==(Object a, Object b) => Alive(a) || Alive(b) ? ReferenceEquals(a, b) : true;
        public static bool operator !=(Object a, Object b) => !(a == b);
        /// <summary>
        /// Equals is plain reference equality, so a destroyed object's Equals(null) is false here,
        /// whereas Unity's Equals treats a destroyed object as equal to null.
        /// </summary>
        public override bool Equals(object o) => ReferenceEquals(this, o);
        public override int GetHashCode() => base.GetHashCode();
        /// <summary>
        /// Gives the bare name, while Unity's ToString adds the type in parentheses.
        /// </summary>
        public override string ToString() => name;

        /// <summary>Destroyed at the end of the frame.</summary>
        public static void Destroy(Object obj) => Host.Destroy(obj);
    }

    public class ScriptableObject : Object { }
    public class Texture2D : Object { }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        bool active = true;
        public string tag = "Untagged";
        public int layer;
        public Transform transform { get; }

        /// <summary>Pass typeof(RectTransform) for a UI object.</summary>
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            // Of the given types only RectTransform is checked and no other component is added,
            // while Unity adds a component of each listed type.
            transform = Array.IndexOf(components, typeof(RectTransform)) >= 0 ? new RectTransform() : new Transform();
            transform.gameObject = this;
            this.components.Add(transform);
            Host.Register(this);
        }

        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);
        public IEnumerable<Component> Components => components;

        public void SetActive(bool value)
        {
            if (value == active) return;
            bool was = activeInHierarchy;
            active = value;
            if (was != activeInHierarchy) Host.ActivationChanged(this, !was);
        }

        public bool CompareTag(string t) => tag == t;

        public T GetComponent<T>()
        {
            foreach (Component c in components) if (c is T t) return t;
            return default;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T { gameObject = this };
            components.Add(c);
            Host.Added(c);
            return c;
        }
    }

    public class Component : Object
    {
        internal bool awoken;
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public bool CompareTag(string t) => gameObject.CompareTag(t);
        public T GetComponent<T>() => gameObject.GetComponent<T>();

        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; !(t is null); t = t.parent)
            {
                // The search climbs through parents without checking activity, whereas Unity's
                // GetComponentInParent without includeInactive skips inactive objects.
                T c = t.gameObject.GetComponent<T>();
                if (c != null) return c;
            }
            return default;
        }

        /// <summary>Engine work when the object is first active (AudioSource.playOnAwake).</summary>
        internal virtual void OnAwake() { }
    }

    public class Transform : Component
    {
        Vector3 lp;
        Quaternion lr = Quaternion.identity;
        internal readonly List<Transform> children = new List<Transform>();
        public Transform parent { get; private set; }

        public Vector3 localPosition { get => lp; set => lp = value; }
        public Quaternion localRotation { get => lr; set => lr = value; }
        public Vector3 localEulerAngles { get => lr.eulerAngles; set => lr = Quaternion.Euler(value); }
        public Vector3 eulerAngles => rotation.eulerAngles;

        public Vector3 position
        {
            get => parent is null ? lp : parent.TransformPoint(lp);
            set => lp = parent is null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position);
        }

        public Quaternion rotation
        {
            get => parent is null ? lr : parent.rotation * lr;
            set => lr = parent is null ? value : Quaternion.Inverse(parent.rotation) * value;
        }

        public Vector3 forward => rotation * Vector3.forward;
        public Vector3 right => rotation * Vector3.right;
        public Vector3 TransformPoint(Vector3 p) => position + rotation * p;
        public void Rotate(Vector3 eulers) => lr = lr * Quaternion.Euler(eulers);

        /// <summary>Keeps the world pose, as SetParent(p, true) does.</summary>
        public void SetParent(Transform p)
        {
            Vector3 pos = position;
            Quaternion rot = rotation;
            parent?.children.Remove(this);
            parent = p;
            p?.children.Add(this);
            position = pos;
            rotation = rot;
        }

        public Transform Find(string n)
        {
            // Only a direct child's exact name matches, so a path with slashes finds nothing,
            // unlike Unity's Find, which follows such a path.
            foreach (Transform c in children) if (c.name == n) return c;
            return null;
        }
    }

    public class RectTransform : Transform { }

    public class Behaviour : Component
    {
        bool on = true;
        public bool enabled
        {
            get => on;
            set { if (on == value) return; on = value; Host.EnabledChanged(this); }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;
        internal readonly List<Coroutine> routines = new List<Coroutine>();

        /// <summary>Runs the routine up to its first yield now.</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine c = new Coroutine(routine, this);
            routines.Add(c);
            c.Step();
            return c;
        }

        public void StopAllCoroutines() => routines.Clear();
    }

    public sealed class Coroutine
    {
        readonly IEnumerator routine;
        readonly MonoBehaviour owner;
        double resumeAt = -1;
        int frame;

        internal Coroutine(IEnumerator routine, MonoBehaviour owner) { this.routine = routine; this.owner = owner; }

        /// <summary>null waits one frame; WaitForSeconds waits scaled time.</summary>
        internal bool Ready => resumeAt >= 0 ? Host.time >= resumeAt - 1e-6 : Time.frameCount > frame;

        internal void Step()
        {
            bool more;
            try { more = routine.MoveNext(); }
            catch (Exception e) { Host.Report(owner, e); more = false; }
            if (!more) { owner.routines.Remove(this); return; }
            // Only WaitForSeconds delays by time. Any other yielded value, a nested IEnumerator or
            // Coroutine too, resumes next frame, where Unity waits for the nested routine to
            // finish.
            resumeAt = routine.Current is WaitForSeconds w ? Host.time + w.seconds : -1;
            frame = Time.frameCount;
        }
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    public sealed class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    public sealed class TextAreaAttribute : Attribute { public TextAreaAttribute(int minLines, int maxLines) { } }
    public sealed class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute { public RequireComponent(Type type) { } }

    /// <summary>Scripts run Start, FixedUpdate and Update in ascending order; 0 without it.</summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class DefaultExecutionOrder : Attribute
    {
        public int order { get; }
        public DefaultExecutionOrder(int order) { this.order = order; }
    }
}
