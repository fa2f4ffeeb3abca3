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

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            m_transform = new Transform();
            m_transform.m_gameObject = this;
            m_components.Add(m_transform);
            EngineLoop.RegisterGameObject(this);
            foreach (Type t in components)
            {
                AddComponent(t);
            }
        }

        public Transform transform { get { return m_transform; } }
        public bool activeSelf { get; private set; } = true;

        public bool activeInHierarchy
        {
            get
            {
                // A destroyed object reports false here, where Unity throws a
                // MissingReferenceException on any use of a destroyed GameObject.
                if (m_destroyed)
                {
                    return false;
                }
                for (Transform t = m_transform; (object)t != null; t = t.m_parent)
                {
                    if (!t.m_gameObject.activeSelf)
                    {
                        return false;
                    }
                }
                return true;
            }
        }

        /// <summary>
        /// Any int is kept here, whereas Unity accepts only layers 0 to 31 and logs an error for
        /// other values.
        /// </summary>
        public int layer { get; set; }
        public bool isStatic { get; set; }

        public void SetActive(bool value)
        {
            // A destroyed object ignores the call silently here; Unity throws a
            // MissingReferenceException instead.
            if (m_destroyed || activeSelf == value)
            {
                return;
            }
            bool parentActive = (object)m_transform.m_parent == null || m_transform.m_parent.m_gameObject.activeInHierarchy;
            activeSelf = value;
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
            activeSelf = src.activeSelf;
            layer = src.layer;
            isStatic = src.isStatic;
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
                if (typeof(Transform).IsAssignableFrom(req.m_type))
                {
                    AddComponentRaw(req.m_type);
                }
                else if (!m_components.Exists(c => !c.m_destroyed && req.m_type.IsInstanceOfType(c)))
                {
                    AddComponent(req.m_type);
                }
            }
            Component added = AddComponentRaw(componentType);
            if (!(added is Transform) && activeInHierarchy)
            {
                EngineLoop.Activate(added);
            }
            return added;
        }

        // Creates and attaches a component without sending any message; a Transform type replaces the transform.
        internal Component AddComponentRaw(Type componentType)
        {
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

        public T[] GetComponents<T>()
        {
            List<T> list = new List<T>();
            CollectOwn(list);
            return list.ToArray();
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

        // Depth first, this object first; inactive objects are skipped.
        internal void CollectInChildren<T>(List<T> list)
        {
            CollectOwn(list);
            foreach (Transform child in m_transform.m_children)
            {
                if (child.m_gameObject.activeSelf)
                {
                    child.m_gameObject.CollectInChildren(list);
                }
            }
        }
    }
}
