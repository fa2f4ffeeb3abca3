// Stand-in for the Unity engine (UnityEngine): GameObject (components, activation, hierarchy lookups). Not Unity's code; written from the game's calls.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_components = new List<Component>();
        internal Transform m_transform;
        internal bool m_dontDestroyOnLoad;
        private bool m_activeSelf = true;
        private int m_layer;
        private bool m_isStatic;
        private string m_tag = "Untagged";

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name)
        {
            this.name = name;
            m_transform = new Transform();
            m_transform.m_gameObject = this;
            m_components.Add(m_transform);
            EngineLoop.RegisterGameObject(this);
        }

        public GameObject(string name, params Type[] components) : this(name)
        {
            foreach (Type t in components)
            {
                AddComponent(t);
            }
        }

        public Transform transform
        {
            get { return m_transform; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public bool activeSelf
        {
            get { return m_activeSelf; }
        }

        public bool activeInHierarchy
        {
            get
            {
                if (m_destroyed)
                {
                    return false;
                }
                for (Transform t = m_transform; (object)t != null; t = t.m_parent)
                {
                    if (!t.m_gameObject.m_activeSelf)
                    {
                        return false;
                    }
                }
                return true;
            }
        }

        public int layer
        {
            get { return m_layer; }
            set { m_layer = value; }
        }

        public bool isStatic
        {
            get { return m_isStatic; }
            set { m_isStatic = value; }
        }

        public string tag
        {
            get { return m_tag; }
            set { m_tag = value ?? "Untagged"; }
        }

        public bool CompareTag(string tag)
        {
            return m_tag == tag;
        }

        public void SetActive(bool value)
        {
            if (m_destroyed || m_activeSelf == value)
            {
                return;
            }
            bool parentActive = (object)m_transform.m_parent == null || m_transform.m_parent.m_gameObject.activeInHierarchy;
            m_activeSelf = value;
            if (!parentActive)
            {
                return;
            }
            if (value)
            {
                EngineLoop.ActivateTree(this);
            }
            else
            {
                EngineLoop.DeactivateTree(this);
            }
        }

        internal void CopyStateFrom(GameObject src)
        {
            m_activeSelf = src.m_activeSelf;
            m_layer = src.m_layer;
            m_isStatic = src.m_isStatic;
            m_tag = src.m_tag;
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type componentType)
        {
            if (m_destroyed)
            {
                Debug.LogError("Can't add component '" + componentType.Name + "' to " + name + " because it was destroyed");
                return null;
            }
            foreach (RequireComponent req in componentType.GetCustomAttributes(typeof(RequireComponent), true))
            {
                AddRequired(req.m_Type0);
                AddRequired(req.m_Type1);
                AddRequired(req.m_Type2);
            }
            Component c = AddComponentRaw(componentType);
            if (!(c is Transform) && activeInHierarchy)
            {
                EngineLoop.Activate(c);
            }
            return c;
        }

        private void AddRequired(Type type)
        {
            if (type == null)
            {
                return;
            }
            if (typeof(Transform).IsAssignableFrom(type))
            {
                if (!type.IsInstanceOfType(m_transform))
                {
                    AddComponentRaw(type);
                }
            }
            else if (GetComponent(type) == null)
            {
                AddComponent(type);
            }
        }

        // Creates and attaches a component without sending any message.
        internal Component AddComponentRaw(Type componentType)
        {
            if (!typeof(Component).IsAssignableFrom(componentType))
            {
                throw new ArgumentException("AddComponent asking for \"" + componentType.Name + "\" which is not a Component");
            }
            if (typeof(Transform).IsAssignableFrom(componentType))
            {
                if (componentType == m_transform.GetType() || !m_transform.GetType().IsAssignableFrom(componentType))
                {
                    return m_transform;
                }
                Transform replacement = (Transform)Activator.CreateInstance(componentType, true);
                replacement.m_gameObject = this;
                replacement.TakeOver(m_transform);
                m_components[m_components.IndexOf(m_transform)] = replacement;
                m_transform.m_destroyed = true;
                m_transform = replacement;
                return replacement;
            }
            Component c = (Component)Activator.CreateInstance(componentType, true);
            c.m_gameObject = this;
            Cloner.FillDefaults(c, 0);
            m_components.Add(c);
            EngineLoop.RegisterComponent(c);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in m_components)
            {
                if (!c.m_destroyed && c is T)
                {
                    return (T)(object)c;
                }
            }
            return default(T);
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in m_components)
            {
                if (!c.m_destroyed && type.IsInstanceOfType(c))
                {
                    return c;
                }
            }
            return null;
        }

        public T[] GetComponents<T>()
        {
            List<T> list = new List<T>();
            CollectOwn(list);
            return list.ToArray();
        }

        public void GetComponents<T>(List<T> results)
        {
            results.Clear();
            CollectOwn(results);
        }

        private void CollectOwn<T>(List<T> list)
        {
            foreach (Component c in m_components)
            {
                if (!c.m_destroyed && c is T)
                {
                    list.Add((T)(object)c);
                }
            }
        }

        public T GetComponentInChildren<T>()
        {
            return GetComponentInChildren<T>(false);
        }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy)
            {
                return default(T);
            }
            T own = GetComponent<T>();
            if (own != null)
            {
                return own;
            }
            foreach (Transform child in m_transform.m_children)
            {
                if (!includeInactive && !child.m_gameObject.m_activeSelf)
                {
                    continue;
                }
                T found = child.m_gameObject.GetComponentInChildren<T>(includeInactive);
                if (found != null)
                {
                    return found;
                }
            }
            return default(T);
        }

        public T[] GetComponentsInChildren<T>()
        {
            return GetComponentsInChildren<T>(false);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<T> list = new List<T>();
            if (includeInactive || activeInHierarchy)
            {
                CollectInChildren(list, includeInactive);
            }
            return list.ToArray();
        }

        private void CollectInChildren<T>(List<T> list, bool includeInactive)
        {
            CollectOwn(list);
            foreach (Transform child in m_transform.m_children)
            {
                if (includeInactive || child.m_gameObject.m_activeSelf)
                {
                    child.m_gameObject.CollectInChildren(list, includeInactive);
                }
            }
        }

        public T GetComponentInParent<T>()
        {
            for (Transform t = m_transform; (object)t != null; t = t.m_parent)
            {
                if (t.m_gameObject.activeInHierarchy)
                {
                    T found = t.m_gameObject.GetComponent<T>();
                    if (found != null)
                    {
                        return found;
                    }
                }
            }
            return default(T);
        }

        public T[] GetComponentsInParent<T>()
        {
            List<T> list = new List<T>();
            for (Transform t = m_transform; (object)t != null; t = t.m_parent)
            {
                if (t.m_gameObject.activeInHierarchy)
                {
                    t.m_gameObject.CollectOwn(list);
                }
            }
            return list.ToArray();
        }

        public void SendMessage(string methodName)
        {
            foreach (Component c in m_components.ToArray())
            {
                if (c is MonoBehaviour && !c.m_destroyed)
                {
                    EngineLoop.SendMessage(c, methodName);
                }
            }
        }

        public static GameObject Find(string name)
        {
            foreach (Object o in EngineLoop.FindLive(typeof(GameObject)))
            {
                if (o.name == name)
                {
                    return (GameObject)o;
                }
            }
            return null;
        }

        public static GameObject FindWithTag(string tag)
        {
            foreach (Object o in EngineLoop.FindLive(typeof(GameObject)))
            {
                if (((GameObject)o).m_tag == tag)
                {
                    return (GameObject)o;
                }
            }
            return null;
        }
    }
}
