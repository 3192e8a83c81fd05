// Stand-in for the Unity engine: the state that the engine keeps between frames. The host
// (example/) builds scenes into it and runs the frames: Awake, Start, Update, coroutines,
// end-of-frame destroys and scene loads.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>Root objects of the loaded scene and those kept by DontDestroyOnLoad.</summary>
        public static readonly List<GameObject> Roots = new List<GameObject>();
        public static readonly List<Object> PendingDestroy = new List<Object>();
        public static readonly List<Coroutine> Coroutines = new List<Coroutine>();
        /// <summary>Sounds played, triggers and bools set, since the host last read them.</summary>
        public static readonly List<string> Log = new List<string>();
        /// <summary>Triggers set since the host last ran the animation clips' events.</summary>
        public static readonly List<KeyValuePair<Animator, string>> NewTriggers = new List<KeyValuePair<Animator, string>>();
        public static readonly HashSet<KeyCode> KeysDown = new HashSet<KeyCode>();
        public static string PendingScene;
        public static AsyncOperation PendingLoad;
        /// <summary>While the host builds a scene or a prefab, Awake waits.</summary>
        public static bool Building;
        public static bool QuitRequested;
        public static string ResourcesPath;
        public static TextWriter Out = Console.Out;
        /// <summary>An exception in a script is shown as the console would, and the frame goes on.</summary>
        public static Action<Exception> Report = e => Out.WriteLine("Exception: " + (e.InnerException ?? e).GetType().Name + ": " + (e.InnerException ?? e).Message);

        public static void Reset()
        {
            foreach (GameObject go in Roots) MarkDestroyed(go);
            Roots.Clear();
            PendingDestroy.Clear();
            Coroutines.Clear();
            Log.Clear();
            NewTriggers.Clear();
            KeysDown.Clear();
            PendingScene = null;
            PendingLoad = null;
            Building = false;
            QuitRequested = false;
        }

        /// <summary>Calls a script's message (Awake, Start, Update) where its class has one.</summary>
        public static void Send(Component c, string message)
        {
            for (Type t = c.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                MethodInfo m = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                if (m == null) continue;
                try { m.Invoke(c, null); }
                catch (TargetInvocationException e) { Report(e.InnerException); }
                return;
            }
        }

        /// <summary>Scripts of the active objects in the loaded scene, roots first, in order.</summary>
        static List<MonoBehaviour> Scripts()
        {
            var list = new List<MonoBehaviour>();
            foreach (GameObject root in Roots.ToList()) Collect(root, list);
            return list;
        }

        static void Collect(GameObject go, List<MonoBehaviour> list)
        {
            if (go.destroyed || !go.activeSelf) return;
            list.AddRange(go.components.OfType<MonoBehaviour>().Where(m => !m.destroyed));
            foreach (Transform child in go.transform.children.ToList()) Collect(child.gameObject, list);
        }

        /// <summary>Awake for each script under go that is active and has not woken yet.</summary>
        public static void Wake(GameObject go)
        {
            if (!go.activeInHierarchy) return;
            var list = new List<MonoBehaviour>();
            Collect(go, list);
            foreach (MonoBehaviour m in list)
            {
                if (m.awoken) continue;
                m.awoken = true;
                Send(m, "Awake");
            }
        }

        /// <summary>Start, once, for each script that is on and has not started, including those
        /// that a Start creates.</summary>
        public static void StartAll()
        {
            List<MonoBehaviour> waiting;
            while ((waiting = Scripts().Where(m => !m.started && m.enabled).ToList()).Count > 0)
                foreach (MonoBehaviour m in waiting)
                {
                    if (m.destroyed || !m.gameObject.activeInHierarchy) continue;
                    m.started = true;
                    Send(m, "Start");
                }
        }

        public static void UpdateAll()
        {
            foreach (MonoBehaviour m in Scripts())
                if (m.started && m.enabled && !m.destroyed && m.gameObject.activeInHierarchy) Send(m, "Update");
        }

        /// <summary>Resumes the coroutines that wait for this point of the frame.</summary>
        public static void StepCoroutines(bool endOfFrame)
        {
            foreach (Coroutine co in Coroutines.ToList())
            {
                if (!co.Alive) { Coroutines.Remove(co); continue; }
                if (co.WaitsForEndOfFrame != endOfFrame || !co.Ready) continue;
                bool more;
                try { more = co.Step(); }
                catch (Exception e) { Report(e); more = false; }
                if (!more) Coroutines.Remove(co);
            }
        }

        /// <summary>Carries out the destroys asked for during the frame.</summary>
        public static void FlushDestroy()
        {
            foreach (Object o in PendingDestroy.ToList())
            {
                if (o is GameObject go)
                {
                    if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
                    else Roots.Remove(go);
                    MarkDestroyed(go);
                }
                else if (o is Component c)
                {
                    c.gameObject.components.Remove(c);
                    c.destroyed = true;
                }
            }
            PendingDestroy.Clear();
        }

        /// <summary>An asynchronous load is done at the end of its frame; its scene comes once it
        /// may be activated.</summary>
        public static void AdvanceLoad()
        {
            AsyncOperation op = PendingLoad;
            if (op == null) return;
            op.progress = 0.9f;
            if (!op.allowSceneActivation) return;
            PendingLoad = null;
            op.progress = 1;
            op.isDone = true;
            PendingScene = PendingScene ?? op.scene;
        }

        /// <summary>The scene's objects go, except those kept by DontDestroyOnLoad.</summary>
        public static void Unload()
        {
            foreach (GameObject go in Roots.Where(r => !r.kept).ToList())
            {
                Roots.Remove(go);
                MarkDestroyed(go);
            }
            Coroutines.RemoveAll(co => !co.Alive);
        }

        static void MarkDestroyed(GameObject go)
        {
            go.destroyed = true;
            foreach (Component c in go.components) c.destroyed = true;
            foreach (Transform child in go.transform.children) MarkDestroyed(child.gameObject);
        }

        internal static void CopyFields(Component from, Component to, Dictionary<object, object> map)
        {
            // Copies what the engine would serialize: every field of its own components, the
            // public fields of scripts.
            for (Type t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (f.IsPublic || t.Assembly == typeof(Engine).Assembly) f.SetValue(to, CopyValue(f.GetValue(from), map));
            if (from is Behaviour b) ((Behaviour)to).enabled = b.enabled;
        }

        static object CopyValue(object value, Dictionary<object, object> map)
        {
            if (value is Object o) return map.TryGetValue(o, out object copy) ? copy : o;
            if (value is UI.Button.ButtonClickedEvent) return new UI.Button.ButtonClickedEvent();
            if (value is IList list && !(value is Array))
            {
                var copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list) copy.Add(CopyValue(item, map));
                return copy;
            }
            return value;
        }
    }
}
