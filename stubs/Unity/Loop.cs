// Stand-in for the Unity engine (UnityEngine): the frame loop (EngineLoop, a host API), Time, messages, coroutines, Invoke, Destroy and level loads. Not Unity's code; written from the game's calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Time
    {
        internal static double s_time;
        internal static float s_deltaTime = 0.02f;
        internal static int s_frameCount;

        public static float time { get { return (float)s_time; } }
        public static float deltaTime { get { return s_deltaTime; } }
        public static int frameCount { get { return s_frameCount; } }
    }

    public sealed class WaitForSeconds
    {
        internal readonly float m_seconds;

        public WaitForSeconds(float seconds)
        {
            m_seconds = seconds;
        }
    }

    public sealed class Coroutine
    {
        internal readonly MonoBehaviour m_owner;
        internal readonly IEnumerator m_routine;
        internal bool m_done;
        internal int m_resumeFrame;
        internal double m_resumeTime;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            m_owner = owner;
            m_routine = routine;
        }
    }

    // Host API (not Unity's): the console program and the tests drive the engine through it.
    public static class EngineLoop
    {
        private const float c_defaultStep = 0.02f;
        private const BindingFlags c_methodFlags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        private sealed class InvokeEntry
        {
            public MonoBehaviour Owner;
            public MethodInfo Method;
            public double Due;
            public float Repeat;
            public bool Done;
        }

        private struct PendingDestroy
        {
            public Object Target;
            public double Due;
        }

        private static readonly List<GameObject> s_gameObjects = new List<GameObject>();
        private static readonly List<Component> s_behaviours = new List<Component>();
        private static readonly List<Coroutine> s_coroutines = new List<Coroutine>();
        private static readonly List<InvokeEntry> s_invokes = new List<InvokeEntry>();
        private static readonly List<PendingDestroy> s_destroys = new List<PendingDestroy>();
        private static readonly Dictionary<(Type, string), MethodInfo> s_methods = new Dictionary<(Type, string), MethodInfo>();
        private static string s_pendingLevel;

        public static float FixedStep { get; set; } = c_defaultStep;

        public static void Frame()
        {
            // Time moves on by the fixed FixedStep each frame, whatever real time has passed; in
            // Unity, deltaTime is the measured length of the previous frame.
            Time.s_deltaTime = FixedStep;
            Time.s_time += FixedStep;
            Time.s_frameCount++;

            // as in Unity, a level load asked for in the last frame happens before this frame's messages
            LoadPendingLevel();
            Component[] behaviours = s_behaviours.ToArray();
            foreach (Component b in behaviours)
            {
                if (!b.m_destroyed && b.m_enabledCalled && !b.m_started)
                {
                    b.m_started = true;
                    IEnumerator routine = SendMessage(b, "Start") as IEnumerator;
                    if (routine != null && !b.m_destroyed && b.m_gameObject.activeInHierarchy)
                    {
                        StartCoroutine((MonoBehaviour)b, routine);
                    }
                }
            }
            // FixedUpdate is sent exactly once per frame here, while Unity sends it zero or more
            // times per frame, once for each fixed timestep that has fallen due.
            CallAll(behaviours, "FixedUpdate");
            CallAll(behaviours, "Update");
            RunInvokes();
            RunCoroutines();
            CallAll(behaviours, "LateUpdate");
            RunDestroys();
            Compact();
        }

        public static void Reset()
        {
            foreach (GameObject go in s_gameObjects)
            {
                foreach (Component c in go.m_components)
                {
                    c.m_destroyed = true;
                }
                go.m_destroyed = true;
            }
            s_gameObjects.Clear();
            s_behaviours.Clear();
            s_coroutines.Clear();
            s_invokes.Clear();
            s_destroys.Clear();
            s_pendingLevel = null;
            FixedStep = c_defaultStep;
            Time.s_time = 0;
            Time.s_deltaTime = c_defaultStep;
            Time.s_frameCount = 0;
            Application.ResetState();
            RemoteSettings.ResetState();
            Analytics.Analytics.Events.Clear();
        }

        private static void CallAll(Component[] behaviours, string message)
        {
            foreach (Component b in behaviours)
            {
                if (!b.m_destroyed && b.m_enabledCalled && b.m_started)
                {
                    SendMessage(b, message);
                }
            }
        }

        private static bool IsDue(double due)
        {
            return Time.s_time >= due - FixedStep * 0.01;
        }

        internal static void RegisterGameObject(GameObject go)
        {
            s_gameObjects.Add(go);
        }

        internal static void RegisterComponent(Component c)
        {
            if (c is MonoBehaviour)
            {
                s_behaviours.Add(c);
            }
        }

        // The components of type T on active objects.
        internal static List<T> FindLive<T>() where T : Object
        {
            List<T> found = new List<T>();
            foreach (GameObject go in s_gameObjects)
            {
                if (!go.activeInHierarchy)
                {
                    continue;
                }
                foreach (Component c in go.m_components)
                {
                    if (!c.m_destroyed && c is T)
                    {
                        found.Add((T)(Object)c);
                    }
                }
            }
            return found;
        }

        // ---- messages ----

        // Messages are found by name up to the engine's own classes, private ones too.
        private static MethodInfo FindMethod(Type type, string name)
        {
            MethodInfo found;
            if (s_methods.TryGetValue((type, name), out found))
            {
                return found;
            }
            for (Type t = type; t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
            {
                found = t.GetMethod(name, c_methodFlags, null, Type.EmptyTypes, null);
                if (found != null)
                {
                    break;
                }
            }
            s_methods[(type, name)] = found;
            return found;
        }

        private static object SendMessage(Component target, string name)
        {
            MethodInfo m = FindMethod(target.GetType(), name);
            return m != null ? Call(target, m) : null;
        }

        private static object Call(Component target, MethodInfo m)
        {
            try
            {
                return m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, null, null);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                return null;
            }
        }

        internal static void Activate(Component c)
        {
            if (c.m_destroyed || !c.m_gameObject.activeInHierarchy)
            {
                return;
            }
            if (!c.m_awoken)
            {
                c.m_awoken = true;
                SendMessage(c, "Awake");
                if (c.m_destroyed || !c.m_gameObject.activeInHierarchy)
                {
                    return;
                }
            }
            Behaviour b = c as Behaviour;
            if ((object)b != null && b.enabled && !c.m_enabledCalled)
            {
                c.m_enabledCalled = true;
                SendMessage(c, "OnEnable");
            }
        }

        internal static void Disable(Component c)
        {
            if (c.m_enabledCalled)
            {
                c.m_enabledCalled = false;
                SendMessage(c, "OnDisable");
            }
        }

        internal static void ActivateTree(GameObject go)
        {
            if (!go.activeInHierarchy)
            {
                return;
            }
            foreach (Component c in go.m_components.ToArray())
            {
                Activate(c);
            }
            foreach (Transform child in go.m_transform.m_children.ToArray())
            {
                if (child.m_gameObject.activeSelf)
                {
                    ActivateTree(child.m_gameObject);
                }
            }
        }

        // OnDisable, and the object's coroutines stop.
        internal static void DeactivateTree(GameObject go)
        {
            foreach (Component c in go.m_components.ToArray())
            {
                Disable(c);
                MonoBehaviour mb = c as MonoBehaviour;
                if ((object)mb != null)
                {
                    StopCoroutines(mb, null);
                }
            }
            foreach (Transform child in go.m_transform.m_children.ToArray())
            {
                DeactivateTree(child.m_gameObject);
            }
        }

        // ---- destroy ----

        internal static void QueueDestroy(Object obj, float delay)
        {
            if (!Object.IsAlive(obj))
            {
                return;
            }
            s_destroys.Add(new PendingDestroy { Target = obj, Due = Time.s_time + delay });
        }

        // Several passes, for objects destroyed from OnDestroy.
        private static void RunDestroys()
        {
            for (int pass = 0; pass < 10; pass++)
            {
                List<PendingDestroy> due = s_destroys.FindAll(p => IsDue(p.Due));
                if (due.Count == 0)
                {
                    break;
                }
                s_destroys.RemoveAll(p => IsDue(p.Due));
                foreach (PendingDestroy p in due)
                {
                    DestroyNow(p.Target);
                }
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (!Object.IsAlive(obj))
            {
                return;
            }
            GameObject go = obj as GameObject;
            if ((object)go != null)
            {
                DestroyGameObject(go);
                return;
            }
            Component c = obj as Component;
            if ((object)c == null)
            {
                obj.m_destroyed = true;
                return;
            }
            if (c is Transform)
            {
                Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
                return;
            }
            Disable(c);
            if (c.m_awoken)
            {
                SendMessage(c, "OnDestroy");
            }
            c.m_destroyed = true;
            c.m_gameObject.m_components.Remove(c);
        }

        // OnDisable on the whole tree first, then OnDestroy.
        private static void DestroyGameObject(GameObject go)
        {
            List<GameObject> tree = new List<GameObject>();
            CollectTree(go, tree);
            if (go.activeInHierarchy)
            {
                foreach (GameObject g in tree)
                {
                    foreach (Component c in g.m_components.ToArray())
                    {
                        Disable(c);
                    }
                }
            }
            foreach (GameObject g in tree)
            {
                foreach (Component c in g.m_components.ToArray())
                {
                    if (!c.m_destroyed && c.m_awoken)
                    {
                        SendMessage(c, "OnDestroy");
                    }
                }
            }
            foreach (GameObject g in tree)
            {
                foreach (Component c in g.m_components)
                {
                    c.m_destroyed = true;
                }
                g.m_destroyed = true;
            }
            Transform parent = go.m_transform.m_parent;
            if ((object)parent != null)
            {
                parent.m_children.Remove(go.m_transform);
            }
        }

        private static void CollectTree(GameObject go, List<GameObject> tree)
        {
            tree.Add(go);
            foreach (Transform child in go.m_transform.m_children)
            {
                CollectTree(child.m_gameObject, tree);
            }
        }

        private static void Compact()
        {
            s_gameObjects.RemoveAll(g => g.m_destroyed);
            s_behaviours.RemoveAll(b => b.m_destroyed);
        }

        // ---- coroutines: they yield null or WaitForSeconds ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine co = new Coroutine(owner, routine);
            s_coroutines.Add(co);
            Step(co);
            return co;
        }

        private static void Step(Coroutine co)
        {
            bool more;
            try
            {
                more = co.m_routine.MoveNext();
            }
            catch (Exception e)
            {
                co.m_done = true;
                Debug.LogException(e);
                return;
            }
            if (!more || co.m_done)
            {
                co.m_done = true;
                return;
            }
            // A yielded value other than WaitForSeconds, such as a nested Coroutine or
            // WaitForEndOfFrame, only waits one frame here. In Unity, a yielded Coroutine waits
            // until that coroutine finishes, and WaitForEndOfFrame resumes at the end of the same
            // frame.
            WaitForSeconds seconds = co.m_routine.Current as WaitForSeconds;
            co.m_resumeFrame = Time.s_frameCount + 1;
            co.m_resumeTime = seconds != null ? Time.s_time + seconds.m_seconds : double.MinValue;
        }

        private static void RunCoroutines()
        {
            foreach (Coroutine co in s_coroutines.ToArray())
            {
                if (co.m_done)
                {
                    continue;
                }
                if (!Object.IsAlive(co.m_owner) || !co.m_owner.m_gameObject.activeInHierarchy)
                {
                    co.m_done = true;
                    continue;
                }
                if (Time.s_frameCount >= co.m_resumeFrame && IsDue(co.m_resumeTime))
                {
                    Step(co);
                }
            }
            s_coroutines.RemoveAll(c => c.m_done);
        }

        // Stops one coroutine of the owner, or all of them when which is null.
        internal static void StopCoroutines(MonoBehaviour owner, Coroutine which)
        {
            foreach (Coroutine co in s_coroutines)
            {
                if (ReferenceEquals(co.m_owner, owner) && (which == null || ReferenceEquals(co, which)))
                {
                    co.m_done = true;
                }
            }
        }

        // ---- Invoke ----

        internal static void AddInvoke(MonoBehaviour owner, string name, float time, float repeat)
        {
            MethodInfo m = FindMethod(owner.GetType(), name);
            if (m == null)
            {
                Debug.LogError("Trying to Invoke method: " + owner.GetType().Name + "." + name + " couldn't be called.");
                return;
            }
            s_invokes.Add(new InvokeEntry { Owner = owner, Method = m, Due = Time.s_time + time, Repeat = repeat });
        }

        internal static void CancelInvokes(MonoBehaviour owner, string name)
        {
            s_invokes.ForEach(e => e.Done |= e.Owner == owner && e.Method.Name == name);
        }

        private static void RunInvokes()
        {
            foreach (InvokeEntry e in s_invokes.ToArray())
            {
                if (!Object.IsAlive(e.Owner))
                {
                    e.Done = true;
                }
                if (e.Done || !IsDue(e.Due))
                {
                    continue;
                }
                if (e.Repeat > 0f)
                {
                    e.Due += e.Repeat;
                }
                else
                {
                    e.Done = true;
                }
                Call(e.Owner, e.Method);
            }
            s_invokes.RemoveAll(e => e.Done);
        }

        // ---- level loads ----

        internal static void QueueLevel(string name)
        {
            s_pendingLevel = name;
        }

        // Host API: the level load asked for, done now (the next frame would do it first; the host loads
        // the first level so). Every root object goes, except those kept by DontDestroyOnLoad; then the
        // host builds the level.
        public static void LoadPendingLevel()
        {
            if (s_pendingLevel == null)
            {
                return;
            }
            string level = s_pendingLevel;
            s_pendingLevel = null;
            foreach (GameObject go in s_gameObjects.ToArray())
            {
                if (!go.m_destroyed && (object)go.m_transform.m_parent == null && !go.m_dontDestroyOnLoad)
                {
                    DestroyNow(go);
                }
            }
            Compact();
            Application.loadedLevelName = level;
            Action<string> hook = Application.LevelLoaded;
            if (hook != null)
            {
                try
                {
                    hook(level);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }
    }
}
