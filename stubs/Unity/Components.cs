// Stand-in for the Unity engine (UnityEngine): Component, Transform, RectTransform, Behaviour, MonoBehaviour and a few engine components (an Animator keeps the state it last played; Gizmos draw nothing; a PlayableDirector keeps whether it plays). Not Unity's code; written from the game's calls.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject m_gameObject;
        internal bool m_awoken;
        internal bool m_enabledCalled;
        internal bool m_started;

        public GameObject gameObject { get { return Alive().m_gameObject; } }
        public Transform transform { get { return Alive().m_gameObject.m_transform; } }

        // as the engine, a destroyed component can't be used
        private Component Alive()
        {
            if (m_destroyed)
                throw new MissingReferenceException("The object of type '" + GetType().Name + "' has been destroyed but you are still trying to access it.");
            return this;
        }

        public override string name
        {
            get { return m_gameObject.name; }
            set { m_gameObject.name = value; }
        }

        public T GetComponent<T>()
        {
            return m_gameObject.GetComponent<T>();
        }

        public T[] GetComponents<T>()
        {
            return m_gameObject.GetComponents<T>();
        }

        public T GetComponentInChildren<T>()
        {
            T[] found = GetComponentsInChildren<T>();
            return found.Length > 0 ? found[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>()
        {
            List<T> list = new List<T>();
            if (m_gameObject.activeInHierarchy)
            {
                m_gameObject.CollectInChildren(list);
            }
            return list.ToArray();
        }
    }

    public class Transform : Component
    {
        internal Transform m_parent;
        internal List<Transform> m_children = new List<Transform>();

        public Transform parent
        {
            get { return m_parent; }
            set { SetParent(value, true); }
        }

        public int childCount { get { return m_children.Count; } }

        public Transform GetChild(int index)
        {
            return m_children[index];
        }

        public void SetParent(Transform parent, bool worldPositionStays)
        {
            if (!IsAlive(parent))
            {
                parent = null;
            }
            if (m_destroyed || ReferenceEquals(parent, m_parent))
            {
                return;
            }
            for (Transform t = parent; (object)t != null; t = t.m_parent)
            {
                if (ReferenceEquals(t, this))
                {
                    Debug.LogError("Can't set " + name + " as a child of its own descendant " + parent.name);
                    return;
                }
            }
            Vector3 pos = position;
            Quaternion rot = rotation;
            Vector3 scale = lossyScale;
            bool wasActive = m_gameObject.activeInHierarchy;
            AttachRaw(parent);
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
                Vector3 ps = (object)parent != null ? parent.lossyScale : Vector3.one;
                localScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
            }
            bool nowActive = m_gameObject.activeInHierarchy;
            if (wasActive && !nowActive)
            {
                EngineLoop.DeactivateTree(m_gameObject);
            }
            else if (!wasActive && nowActive)
            {
                EngineLoop.ActivateTree(m_gameObject);
            }
        }

        // Moves this transform under another one, without messages and keeping local values.
        internal void AttachRaw(Transform parent)
        {
            if ((object)m_parent != null)
            {
                m_parent.m_children.Remove(this);
            }
            m_parent = parent;
            if ((object)parent != null)
            {
                parent.m_children.Add(this);
            }
        }

        // Replaces another transform of the same object (AddComponent<RectTransform>).
        internal void TakeOver(Transform old)
        {
            localPosition = old.localPosition;
            localRotation = old.localRotation;
            localScale = old.localScale;
            m_parent = old.m_parent;
            m_children = old.m_children;
            old.m_children = new List<Transform>();
            foreach (Transform child in m_children)
            {
                child.m_parent = this;
            }
            if ((object)m_parent != null)
            {
                m_parent.m_children[m_parent.m_children.IndexOf(old)] = this;
            }
            old.m_parent = null;
        }

        public void SetSiblingIndex(int index)
        {
            // A transform with no parent keeps its place in this stub, while Unity's
            // SetSiblingIndex also reorders root objects within their scene.
            if ((object)m_parent == null)
            {
                return;
            }
            List<Transform> list = m_parent.m_children;
            list.Remove(this);
            list.Insert(Math.Max(0, Math.Min(index, list.Count)), this);
        }

        [field: SerializeField] public Vector3 localPosition { get; set; }
        [field: SerializeField] public Quaternion localRotation { get; set; } = Quaternion.identity;
        [field: SerializeField] public Vector3 localScale { get; set; } = Vector3.one;

        public Vector3 position
        {
            get { return (object)m_parent != null ? m_parent.TransformPoint(localPosition) : localPosition; }
            set { localPosition = (object)m_parent != null ? m_parent.InverseTransformPoint(value) : value; }
        }

        public Quaternion rotation
        {
            get { return (object)m_parent != null ? m_parent.rotation * localRotation : localRotation; }
            set { localRotation = (object)m_parent != null ? Quaternion.Inverse(m_parent.rotation) * value : value; }
        }

        public Vector3 lossyScale { get { return (object)m_parent != null ? Vector3.Scale(m_parent.lossyScale, localScale) : localScale; } }

        public Vector3 forward
        {
            get { return rotation * Vector3.forward; }
            set { rotation = Quaternion.LookRotation(value); }
        }

        public Vector3 TransformPoint(Vector3 p)
        {
            Vector3 local = localPosition + localRotation * Vector3.Scale(localScale, p);
            return (object)m_parent != null ? m_parent.TransformPoint(local) : local;
        }

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 local = (object)m_parent != null ? m_parent.InverseTransformPoint(p) : p;
            Vector3 v = Quaternion.Inverse(localRotation) * (local - localPosition);
            return new Vector3(Div(v.x, localScale.x), Div(v.y, localScale.y), Div(v.z, localScale.z));
        }

        private static float Div(float a, float b)
        {
            return Math.Abs(b) < 1e-10f ? 0f : a / b;
        }
    }

    public class RectTransform : Transform
    {
        [field: SerializeField] public Vector2 sizeDelta { get; set; } = new Vector2(100f, 100f);
    }

    public class Behaviour : Component
    {
        [SerializeField] private bool m_enabled = true;

        public bool enabled
        {
            get { return m_enabled; }
            set
            {
                if (m_enabled == value)
                {
                    return;
                }
                m_enabled = value;
                if (m_destroyed)
                {
                    return;
                }
                if (value)
                {
                    EngineLoop.Activate(this);
                }
                else
                {
                    EngineLoop.Disable(this);
                }
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null)
            {
                throw new NullReferenceException("routine is null");
            }
            if (m_destroyed || !m_gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            return EngineLoop.StartCoroutine(this, routine);
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null)
            {
                EngineLoop.StopCoroutines(this, routine);
            }
        }

        public void StopAllCoroutines()
        {
            EngineLoop.StopCoroutines(this, null);
        }

        // Invoke and InvokeRepeating call a method by name, private ones too; CancelInvoke drops the pending calls.
        public void Invoke(string methodName, float time)
        {
            EngineLoop.AddInvoke(this, methodName, time, -1f);
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            EngineLoop.AddInvoke(this, methodName, time, repeatRate);
        }

        public void CancelInvoke(string methodName)
        {
            EngineLoop.CancelInvokes(this, methodName);
        }
    }

    public class Camera : Behaviour
    {
        // Unity's default vertical field of view, in degrees.
        [field: SerializeField] public float fieldOfView { get; set; } = 60f;

        // The first enabled camera (there are no tags here).
        public static Camera main
        {
            get
            {
                foreach (Camera c in EngineLoop.FindLive<Camera>())
                {
                    if (c.enabled)
                    {
                        return c;
                    }
                }
                return null;
            }
        }

        // Plain pinhole projection from the camera's transform, the field of view and the screen's aspect.
        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float halfHeight = p.z * (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            if (Math.Abs(halfHeight) < 1e-10f)
            {
                return new Vector3(0.5f, 0.5f, p.z);
            }
            float aspect = Screen.width / (float)Screen.height;
            return new Vector3(p.x / (halfHeight * aspect) * 0.5f + 0.5f, p.y / halfHeight * 0.5f + 0.5f, p.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            return ViewportToScreenPoint(WorldToViewportPoint(position));
        }

        public Vector3 ViewportToScreenPoint(Vector3 position)
        {
            return new Vector3(position.x * Screen.width, position.y * Screen.height, position.z);
        }

        public Vector3 ScreenToViewportPoint(Vector3 position)
        {
            return new Vector3(position.x / Screen.width, position.y / Screen.height, position.z);
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;

        public bool isPlaying { get; private set; }

        // There is no sound output: a played sound keeps playing.
        public void Play()
        {
            isPlaying = true;
        }
    }

    public class Canvas : Behaviour
    {
    }

    public class CanvasGroup : Component
    {
        [SerializeField] private float m_alpha = 1f;

        public float alpha
        {
            get { return m_alpha; }
            set { m_alpha = Mathf.Clamp01(value); }
        }

        [field: SerializeField] public bool interactable { get; set; } = true;
        [field: SerializeField] public bool blocksRaycasts { get; set; } = true;
    }

    public enum AnimatorCullingMode
    {
        AlwaysAnimate,
        CullUpdateTransforms,
        CullCompletely
    }

    public class Animator : Behaviour
    {
        // Host API (not Unity's): the state it last played
        public string currentState { get; private set; }

        public AnimatorCullingMode cullingMode { get; set; }

        // Host API (not Unity's): the parameters set, and the triggers set and not reset
        public readonly Dictionary<string, int> integers = new Dictionary<string, int>();
        public readonly HashSet<string> triggers = new HashSet<string>();

        public void Play(string stateName)
        {
            currentState = stateName;
        }

        public void SetInteger(string name, int value)
        {
            integers[name] = value;
        }

        public void SetTrigger(string name)
        {
            triggers.Add(name);
        }

        public void ResetTrigger(string name)
        {
            triggers.Remove(name);
        }

        /// <summary>
        /// Layer weights are ignored in this stub, while Unity's Animator stores the weight of the
        /// given layer and blends that layer by it.
        /// </summary>
        public void SetLayerWeight(int layerIndex, float weight)
        {
        }
    }

    public static class Gizmos
    {
        public static Color color { get; set; }

        public static void DrawCube(Vector3 center, Vector3 size)
        {
        }
    }

    public class Light : Behaviour
    {
    }
}

namespace UnityEngine.Playables
{
    // A timeline's player: it only keeps whether it plays
    public class PlayableDirector : Behaviour
    {
        // Host API (not Unity's): whether it was last played or stopped
        public bool playing { get; private set; }

        public void Play()
        {
            playing = true;
        }

        public void Stop()
        {
            playing = false;
        }
    }
}
