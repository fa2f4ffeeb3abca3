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
        internal static double s_levelLoadTime;

        public static float time { get { return (float)s_time; } }
        public static float deltaTime { get { return s_deltaTime; } }
        public static int frameCount { get { return s_frameCount; } }
        public static float unscaledTime { get { return (float)s_time; } }
        public static float unscaledDeltaTime { get { return s_deltaTime; } }
        public static float fixedDeltaTime { get { return s_deltaTime; } }
        public static float realtimeSinceStartup { get { return (float)s_time; } }
        public static float timeSinceLevelLoad { get { return (float)(s_time - s_levelLoadTime); } }
    }

    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_seconds;

        public WaitForSeconds(float seconds)
        {
            m_seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public sealed class WaitForFixedUpdate : YieldInstruction
    {
    }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }

        public object Current
        {
            get { return null; }
        }

        public bool MoveNext()
        {
            return keepWaiting;
        }

        public virtual void Reset()
        {
        }
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        private readonly Func<bool> m_predicate;

        public WaitUntil(Func<bool> predicate)
        {
            m_predicate = predicate;
        }

        public override bool keepWaiting
        {
            get { return !m_predicate(); }
        }
    }

    public sealed class WaitWhile : CustomYieldInstruction
    {
        private readonly Func<bool> m_predicate;

        public WaitWhile(Func<bool> predicate)
        {
            m_predicate = predicate;
        }

        public override bool keepWaiting
        {
            get { return m_predicate(); }
        }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour m_owner;
        internal readonly IEnumerator m_routine;
        internal bool m_done;
        internal int m_resumeFrame;
        internal int m_stepFrame;
        internal double m_resumeTime;
        internal Coroutine m_waitFor;
        internal CustomYieldInstruction m_custom;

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
            public string Name;
            public MethodInfo Method;
            public double Due;
            public float Repeat;
            public bool Cancelled;
        }

        private struct PendingDestroy
        {
            public Object Target;
            public double Due;
        }

        private static float s_fixedStep = c_defaultStep;
        private static readonly List<GameObject> s_gameObjects = new List<GameObject>();
        private static readonly List<Component> s_behaviours = new List<Component>();
        private static readonly List<Coroutine> s_coroutines = new List<Coroutine>();
        private static readonly List<InvokeEntry> s_invokes = new List<InvokeEntry>();
        private static readonly List<PendingDestroy> s_destroys = new List<PendingDestroy>();
        private static readonly Dictionary<Type, Dictionary<string, MethodInfo>> s_methods = new Dictionary<Type, Dictionary<string, MethodInfo>>();
        private static string s_pendingLevel;
        private static bool s_dirty;

        public static float FixedStep
        {
            get { return s_fixedStep; }
            set { s_fixedStep = value; }
        }

        public static void Frame()
        {
            Time.s_deltaTime = s_fixedStep;
            Time.s_time += s_fixedStep;
            Time.s_frameCount++;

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
            CallAll(behaviours, "FixedUpdate");
            CallAll(behaviours, "Update");
            RunInvokes();
            RunCoroutines();
            CallAll(behaviours, "LateUpdate");
            RunDestroys();
            RunLevelLoad();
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
            foreach (Coroutine co in s_coroutines)
            {
                co.m_done = true;
            }
            s_gameObjects.Clear();
            s_behaviours.Clear();
            s_coroutines.Clear();
            s_invokes.Clear();
            s_destroys.Clear();
            s_pendingLevel = null;
            s_dirty = false;
            s_fixedStep = c_defaultStep;
            Time.s_time = 0;
            Time.s_deltaTime = c_defaultStep;
            Time.s_frameCount = 0;
            Time.s_levelLoadTime = 0;
            Application.ResetState();
            RemoteSettings.ResetState();
            Analytics.Analytics.Events.Clear();
            QualitySettings.ResetState();
            AudioListener.ResetState();
            Screen.ResetState();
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
            return Time.s_time >= due - s_fixedStep * 0.01;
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

        internal static IEnumerable<Object> FindLive(Type type)
        {
            bool wantObjects = type.IsAssignableFrom(typeof(GameObject));
            foreach (GameObject go in s_gameObjects.ToArray())
            {
                if (!go.activeInHierarchy)
                {
                    continue;
                }
                if (wantObjects)
                {
                    yield return go;
                }
                foreach (Component c in go.m_components.ToArray())
                {
                    if (!c.m_destroyed && type.IsInstanceOfType(c))
                    {
                        yield return c;
                    }
                }
            }
        }

        // ---- messages ----

        internal static MethodInfo FindMethod(Type type, string name)
        {
            Dictionary<string, MethodInfo> cache;
            if (!s_methods.TryGetValue(type, out cache))
            {
                cache = new Dictionary<string, MethodInfo>();
                s_methods[type] = cache;
            }
            MethodInfo found;
            if (cache.TryGetValue(name, out found))
            {
                return found;
            }
            for (Type t = type; t != null && !IsEngineBase(t); t = t.BaseType)
            {
                found = t.GetMethod(name, c_methodFlags, null, Type.EmptyTypes, null);
                if (found != null)
                {
                    break;
                }
            }
            cache[name] = found;
            return found;
        }

        private static bool IsEngineBase(Type t)
        {
            return t == typeof(MonoBehaviour) || t == typeof(Behaviour) || t == typeof(Component)
                || t == typeof(ScriptableObject) || t == typeof(Object) || t == typeof(object);
        }

        internal static object SendMessage(Object target, string name)
        {
            MethodInfo m = FindMethod(target.GetType(), name);
            return m != null ? Call(target, m) : null;
        }

        private static object Call(Object target, MethodInfo m)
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

        internal static void DeactivateTree(GameObject go)
        {
            foreach (Component c in go.m_components.ToArray())
            {
                Disable(c);
                MonoBehaviour mb = c as MonoBehaviour;
                if ((object)mb != null)
                {
                    StopCoroutines(mb, null, null);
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
            PendingDestroy p;
            p.Target = obj;
            p.Due = Time.s_time + delay;
            s_destroys.Add(p);
        }

        private static void RunDestroys()
        {
            for (int pass = 0; pass < 10 && s_destroys.Count > 0; pass++)
            {
                PendingDestroy[] pending = s_destroys.ToArray();
                s_destroys.Clear();
                bool any = false;
                foreach (PendingDestroy p in pending)
                {
                    if (!Object.IsAlive(p.Target))
                    {
                        continue;
                    }
                    if (IsDue(p.Due))
                    {
                        DestroyNow(p.Target);
                        any = true;
                    }
                    else
                    {
                        s_destroys.Add(p);
                    }
                }
                if (!any)
                {
                    break;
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
            if ((object)c != null)
            {
                if (c is Transform)
                {
                    Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
                    return;
                }
                Disable(c);
                EndComponent(c);
                c.m_destroyed = true;
                c.m_gameObject.m_components.Remove(c);
                s_dirty = true;
                return;
            }
            obj.m_destroyed = true;
        }

        private static void EndComponent(Component c)
        {
            MonoBehaviour mb = c as MonoBehaviour;
            if ((object)mb != null)
            {
                StopCoroutines(mb, null, null);
                CancelInvokes(mb, null);
            }
            if (c.m_awoken)
            {
                SendMessage(c, "OnDestroy");
            }
        }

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
                    if (!c.m_destroyed)
                    {
                        EndComponent(c);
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
            s_dirty = true;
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
            if (!s_dirty)
            {
                return;
            }
            s_dirty = false;
            s_gameObjects.RemoveAll(g => g.m_destroyed);
            s_behaviours.RemoveAll(b => b.m_destroyed);
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine co = new Coroutine(owner, routine);
            s_coroutines.Add(co);
            Step(co);
            return co;
        }

        private static void Step(Coroutine co)
        {
            co.m_stepFrame = Time.s_frameCount;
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
            object y = co.m_routine.Current;
            co.m_waitFor = null;
            co.m_custom = null;
            co.m_resumeFrame = Time.s_frameCount + 1;
            co.m_resumeTime = double.MinValue;
            WaitForSeconds seconds = y as WaitForSeconds;
            Coroutine nested = y as Coroutine;
            CustomYieldInstruction custom = y as CustomYieldInstruction;
            IEnumerator enumerator = y as IEnumerator;
            if (seconds != null)
            {
                co.m_resumeTime = Time.s_time + seconds.m_seconds;
            }
            else if (nested != null)
            {
                co.m_waitFor = nested;
            }
            else if (custom != null)
            {
                co.m_custom = custom;
            }
            else if (enumerator != null)
            {
                co.m_waitFor = StartCoroutine(co.m_owner, enumerator);
            }
        }

        private static bool IsReady(Coroutine co)
        {
            if (co.m_waitFor != null)
            {
                return co.m_waitFor.m_done;
            }
            if (co.m_custom != null)
            {
                try
                {
                    return !co.m_custom.keepWaiting;
                }
                catch (Exception e)
                {
                    co.m_done = true;
                    Debug.LogException(e);
                    return false;
                }
            }
            return Time.s_frameCount >= co.m_resumeFrame && IsDue(co.m_resumeTime);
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
                if (IsReady(co))
                {
                    Step(co);
                }
            }
            // A coroutine waiting on a nested one that ended in this pass resumes in the same frame.
            bool resumed = true;
            for (int pass = 0; pass < 8 && resumed; pass++)
            {
                resumed = false;
                foreach (Coroutine co in s_coroutines.ToArray())
                {
                    if (!co.m_done && co.m_waitFor != null && co.m_waitFor.m_done && co.m_stepFrame != Time.s_frameCount
                        && Object.IsAlive(co.m_owner) && co.m_owner.m_gameObject.activeInHierarchy)
                    {
                        Step(co);
                        resumed = true;
                    }
                }
            }
            s_coroutines.RemoveAll(c => c.m_done);
        }

        internal static void StopCoroutines(MonoBehaviour owner, Coroutine which, IEnumerator routine)
        {
            foreach (Coroutine co in s_coroutines)
            {
                if (!ReferenceEquals(co.m_owner, owner))
                {
                    continue;
                }
                if ((which == null && routine == null) || ReferenceEquals(co, which) || ReferenceEquals(co.m_routine, routine))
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
            InvokeEntry e = new InvokeEntry();
            e.Owner = owner;
            e.Name = name;
            e.Method = m;
            e.Due = Time.s_time + time;
            e.Repeat = repeat;
            s_invokes.Add(e);
        }

        private static void RunInvokes()
        {
            foreach (InvokeEntry e in s_invokes.ToArray())
            {
                if (e.Cancelled)
                {
                    continue;
                }
                if (!Object.IsAlive(e.Owner))
                {
                    e.Cancelled = true;
                    continue;
                }
                if (!IsDue(e.Due))
                {
                    continue;
                }
                if (e.Repeat > 0f)
                {
                    e.Due += e.Repeat;
                }
                else
                {
                    e.Cancelled = true;
                }
                Call(e.Owner, e.Method);
            }
            s_invokes.RemoveAll(e => e.Cancelled);
        }

        internal static void CancelInvokes(MonoBehaviour owner, string name)
        {
            foreach (InvokeEntry e in s_invokes)
            {
                if (ReferenceEquals(e.Owner, owner) && (name == null || e.Name == name))
                {
                    e.Cancelled = true;
                }
            }
        }

        internal static bool IsInvoking(MonoBehaviour owner, string name)
        {
            foreach (InvokeEntry e in s_invokes)
            {
                if (!e.Cancelled && ReferenceEquals(e.Owner, owner) && (name == null || e.Name == name))
                {
                    return true;
                }
            }
            return false;
        }

        // ---- level loads ----

        internal static void QueueLevel(string name)
        {
            s_pendingLevel = name;
        }

        private static void RunLevelLoad()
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
            Time.s_levelLoadTime = Time.s_time;
            Application.SetLoaded(level);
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
