// Stand-in for the Unity engine: Object, GameObject, Component, Behaviour and MonoBehaviour, written
// from how the scripts in src/ call them. The host (example/) drives the frames through Engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        public virtual string name { get; set; }

        static bool IsNull(Object o) { return (object)o == null || o.destroyed; }
        // As in Unity, a destroyed object counts as null and as false.
        public static implicit operator bool(Object o) { return !IsNull(o); }
        public static bool operator ==(Object a, Object b)
        {
            if (IsNull(a) || IsNull(b)) return IsNull(a) && IsNull(b);
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object o) { return o is Object x ? this == x : o == null && destroyed; }
        public override int GetHashCode() { return base.GetHashCode(); }

        /// <summary>Carried out at the end of the frame; until then the object still counts.</summary>
        public static void Destroy(Object o)
        {
            if (o) Engine.PendingDestroy.Add(o);
        }

        public static void DontDestroyOnLoad(Object o)
        {
            // For a child object, this stub keeps its topmost ancestor along with the whole tree;
            // Unity's DontDestroyOnLoad works only on root objects and leaves a child to be
            // unloaded with its scene.
            GameObject go = o as GameObject ?? (o as Component)?.gameObject;
            while (go.transform.parent != null) go = go.transform.parent.gameObject;
            go.kept = true;
        }

        /// <summary>Copies an object with its children and components; references into the copied
        /// tree point at the copy. The copy is a root of the loaded scene, named "NAME(Clone)".</summary>
        public static T Instantiate<T>(T original) where T : Object
        {
            GameObject source = original as GameObject ?? (original as Component).gameObject;
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject copy = GameObject.CloneTree(source, map);
            foreach (var pair in map.ToList())
                if (pair.Key is Component c) Engine.CopyFields(c, (Component)pair.Value, map);
            copy.name = source.name + "(Clone)";
            Engine.Roots.Add(copy);
            if (copy.activeInHierarchy) Engine.Wake(copy);
            return original is GameObject ? copy as T : map[original] as T;
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true;
        internal bool kept;
        /// <summary>
        /// Every object here gets a RectTransform, even outside UI; in Unity a plain GameObject has
        /// a Transform, and only UI objects have a RectTransform.
        /// </summary>
        public RectTransform transform { get; private set; }

        /// <summary>A new object is a root of the loaded scene.</summary>
        public GameObject(string name) : this(name, true) { }

        internal GameObject(string name, bool inScene)
        {
            this.name = name;
            transform = new RectTransform();
            transform.gameObject = this;
            components.Add(transform);
            if (inScene) Engine.Roots.Add(this);
        }

        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy
        {
            get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            active = value;
            if (value && activeInHierarchy && !Engine.Building) Engine.Wake(this);
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
                if (c is T t && !c.destroyed) return t;
            return default(T);
        }

        public Component GetComponent(Type type)
        {
            return components.FirstOrDefault(c => type.IsInstanceOfType(c) && !c.destroyed);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            foreach (RequireComponent need in type.GetCustomAttributes<RequireComponent>(true))
                if (GetComponent(need.type) == null) AddComponent(need.type);
            var c = (Component)Activator.CreateInstance(type);
            c.gameObject = this;
            components.Add(c);
            if (activeInHierarchy && !Engine.Building) Engine.Wake(this);
            return c;
        }

        /// <summary>Only active objects of the loaded scene and the kept ones; never a prefab.</summary>
        public static GameObject Find(string name)
        {
            foreach (GameObject root in Engine.Roots.ToList())
            {
                GameObject hit = root.FindActive(name);
                if (hit != null) return hit;
            }
            return null;
        }

        /// <summary>
        /// The name is compared whole: Unity's GameObject.Find reads a name containing '/' as a
        /// path through the hierarchy, which this stub does not.
        /// </summary>
        GameObject FindActive(string wanted)
        {
            if (destroyed || !active) return null;
            if (name == wanted) return this;
            foreach (Transform child in transform.children.ToList())
            {
                GameObject hit = child.gameObject.FindActive(wanted);
                if (hit != null) return hit;
            }
            return null;
        }

        internal static GameObject CloneTree(GameObject source, Dictionary<object, object> map)
        {
            var copy = new GameObject(source.name, false);
            copy.active = source.active;
            map[source] = copy;
            map[source.transform] = copy.transform;
            copy.transform.offsetMin = source.transform.offsetMin;
            copy.transform.offsetMax = source.transform.offsetMax;
            foreach (Component c in source.components.Skip(1).Where(c => !c.destroyed))
            {
                var cc = (Component)Activator.CreateInstance(c.GetType());
                cc.gameObject = copy;
                copy.components.Add(cc);
                map[c] = cc;
            }
            foreach (Transform child in source.transform.children.Where(t => !t.destroyed))
            {
                GameObject cc = CloneTree(child.gameObject, map);
                cc.transform.parent = copy.transform;
                copy.transform.children.Add(cc.transform);
            }
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public RectTransform transform { get { return gameObject.transform; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
    }

    public class Behaviour : Component
    {
        /// <summary>A behaviour switched off in the scene gets no Start or Update.</summary>
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;

        /// <summary>Runs to the first yield now; null resumes next frame, WaitForEndOfFrame at the
        /// end of this frame, an AsyncOperation once it is done.</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var co = new Coroutine { owner = this, routine = routine };
            if (co.Step()) Engine.Coroutines.Add(co);
            return co;
        }
    }

    public class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;

        internal bool Step() { return routine.MoveNext(); }
        internal bool WaitsForEndOfFrame { get { return routine.Current is WaitForEndOfFrame; } }
        /// <summary>
        /// Only an AsyncOperation is waited for: here a yielded nested coroutine or IEnumerator
        /// resumes the caller next frame, where Unity waits until the nested one ends.
        /// </summary>
        internal bool Ready { get { return !(routine.Current is AsyncOperation op) || op.isDone; } }
        internal bool Alive { get { return owner && owner.gameObject.activeInHierarchy; } }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        public Type type;
        public RequireComponent(Type type) { this.type = type; }
    }
}
