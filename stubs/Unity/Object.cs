// Stand-in for the Unity engine (UnityEngine): Object (null-on-destroy, Destroy, Instantiate, Find), assets, Resources, ScriptableObject and attributes. Not Unity's code; written from the game's calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool m_destroyed;

        public virtual string name { get; set; } = "";

        internal static bool IsAlive(Object o)
        {
            return (object)o != null && !o.m_destroyed;
        }

        // As in Unity, a destroyed object equals null.
        public static bool operator ==(Object a, Object b)
        {
            bool aAlive = IsAlive(a);
            bool bAlive = IsAlive(b);
            if (!aAlive || !bAlive)
            {
                return !aAlive && !bAlive;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object o)
        {
            return IsAlive(o);
        }

        /// <summary>
        /// Equals compares references only, so a destroyed object does not Equals null here; in
        /// Unity, Equals treats a destroyed object as null, just as == does.
        /// </summary>
        public override bool Equals(object other)
        {
            return ReferenceEquals(this, other);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public static void Destroy(Object obj)
        {
            EngineLoop.QueueDestroy(obj, 0f);
        }

        public static void Destroy(Object obj, float t)
        {
            EngineLoop.QueueDestroy(obj, t);
        }

        public static void DestroyImmediate(Object obj)
        {
            EngineLoop.DestroyNow(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            Component c = target as Component;
            GameObject go = (object)c != null ? c.gameObject : target as GameObject;
            if (!IsAlive(go))
            {
                return;
            }
            Transform root = go.transform;
            while ((object)root.m_parent != null)
            {
                root = root.m_parent;
            }
            root.gameObject.m_dontDestroyOnLoad = true;
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Cloner.Clone(original, null, true, false, Vector3.zero, Quaternion.identity);
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return (T)Cloner.Clone(original, parent, false, false, Vector3.zero, Quaternion.identity);
        }

        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object
        {
            return (T)Cloner.Clone(original, parent, worldPositionStays, false, Vector3.zero, Quaternion.identity);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return (T)Cloner.Clone(original, null, false, true, position, rotation);
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            // Only components are searched, so a T of GameObject finds nothing here, unlike Unity,
            // which returns active GameObjects for that type.
            List<T> found = EngineLoop.FindLive<T>();
            return found.Count > 0 ? found[0] : null;
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return EngineLoop.FindLive<T>().ToArray();
        }
    }

    // Copies a GameObject hierarchy for Object.Instantiate.
    internal static class Cloner
    {
        private const BindingFlags c_fieldFlags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        private const BindingFlags c_ctorFlags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        public static Object Clone(Object original, Transform parent, bool worldPositionStays, bool setPose, Vector3 position, Quaternion rotation)
        {
            if (!Object.IsAlive(original))
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            Component originalComponent = original as Component;
            // Only a GameObject or a Component can be cloned. Another Object, such as a
            // ScriptableObject or a Material, fails this cast, while Unity's Instantiate copies
            // it.
            GameObject originalGo = (object)originalComponent != null ? originalComponent.gameObject : (GameObject)original;

            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            List<Component> pairs = new List<Component>();
            GameObject root = CloneTree(originalGo, map, pairs);
            root.name = originalGo.name + "(Clone)";
            for (int i = 0; i < pairs.Count; i += 2)
            {
                CopyFields(pairs[i], pairs[i + 1], map, 0);
            }

            Transform t = root.transform;
            Transform src = originalGo.transform;
            t.AttachRaw(Object.IsAlive(parent) ? parent : null);
            if (setPose)
            {
                t.position = position;
                t.rotation = rotation;
            }
            else if (worldPositionStays)
            {
                t.position = src.position;
                t.rotation = src.rotation;
            }
            if (root.activeInHierarchy)
            {
                EngineLoop.ActivateTree(root);
            }
            return (object)originalComponent != null ? map[originalComponent] : root;
        }

        private static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map, List<Component> pairs)
        {
            GameObject go = new GameObject(src.name);
            go.CopyStateFrom(src);
            map[src] = go;
            Transform srcTransform = src.transform;
            if (srcTransform.GetType() != typeof(Transform))
            {
                go.AddComponentRaw(srcTransform.GetType());
            }
            map[srcTransform] = go.transform;
            pairs.Add(srcTransform);
            pairs.Add(go.transform);
            foreach (Component c in src.m_components.ToArray())
            {
                if (c.m_destroyed || c is Transform)
                {
                    continue;
                }
                Component copy = go.AddComponentRaw(c.GetType());
                map[c] = copy;
                pairs.Add(c);
                pairs.Add(copy);
            }
            foreach (Transform child in srcTransform.m_children.ToArray())
            {
                GameObject childCopy = CloneTree(child.gameObject, map, pairs);
                childCopy.transform.AttachRaw(go.transform);
            }
            return go;
        }

        private static bool IsSerializableClass(Type type)
        {
            return type.IsDefined(typeof(SerializableAttribute), false) && type.Assembly != typeof(object).Assembly
                && !typeof(Object).IsAssignableFrom(type) && !typeof(Delegate).IsAssignableFrom(type);
        }

        // The fields Unity serializes: public or [SerializeField], declared below Component.
        private static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (Type t = type; t != typeof(Component) && t != typeof(object) && t != typeof(ValueType); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(c_fieldFlags))
                {
                    if (!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && (f.IsPublic || f.IsDefined(typeof(SerializeField), false)))
                    {
                        yield return f;
                    }
                }
            }
        }

        private static void CopyFields(object from, object to, Dictionary<Object, Object> map, int depth)
        {
            foreach (FieldInfo f in SerializedFields(from.GetType()))
            {
                object value = f.GetValue(from);
                // The clone keeps its own UnityEvent, or gets an empty one, unlike Unity, which
                // copies the event's serialized listeners into the clone.
                if (value is Events.UnityEventBase && f.GetValue(to) != null)
                {
                    continue;
                }
                f.SetValue(to, CloneValue(value, map, depth));
            }
        }

        // Objects are remapped into the clone; arrays, lists and [Serializable] classes are copied; UnityEvents start empty.
        private static object CloneValue(object value, Dictionary<Object, Object> map, int depth)
        {
            if (value == null)
            {
                return null;
            }
            Object obj = value as Object;
            if ((object)obj != null)
            {
                Object mapped;
                return map.TryGetValue(obj, out mapped) ? mapped : obj;
            }
            Type type = value.GetType();
            if (type.IsPrimitive || type.IsEnum || value is string || depth > 8)
            {
                return value;
            }
            Array array = value as Array;
            if (array != null)
            {
                Array copy = Array.CreateInstance(type.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                {
                    copy.SetValue(CloneValue(array.GetValue(i), map, depth + 1), i);
                }
                return copy;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList source = (IList)value;
                IList copy = (IList)Activator.CreateInstance(type, source.Count);
                foreach (object item in source)
                {
                    copy.Add(CloneValue(item, map, depth + 1));
                }
                return copy;
            }
            if (value is Events.UnityEventBase)
            {
                return Activator.CreateInstance(type, true);
            }
            // A field whose class Unity does not serialize, such as a Dictionary or a class
            // without [Serializable], keeps the original's instance here, so the two objects share
            // it. Unity instead leaves such a field at the value the clone's own initializer
            // gives.
            if (!IsSerializableClass(type))
            {
                return value;
            }
            object clone;
            try
            {
                clone = Activator.CreateInstance(type, true);
            }
            catch (MissingMethodException)
            {
                return value;
            }
            CopyFields(value, clone, map, depth + 1);
            return clone;
        }

        // Like Unity's serializer, a new component has no null UnityEvent, string, array or List in its serialized fields.
        internal static void FillDefaults(object target, int depth)
        {
            foreach (FieldInfo f in SerializedFields(target.GetType()))
            {
                if (!f.FieldType.IsValueType && f.GetValue(target) == null)
                {
                    f.SetValue(target, NewDefault(f.FieldType, depth));
                }
            }
        }

        private static object NewDefault(Type type, int depth)
        {
            if (type == typeof(string))
            {
                return "";
            }
            if (type.IsArray)
            {
                return type.GetArrayRank() == 1 ? Array.CreateInstance(type.GetElementType(), 0) : null;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                return Activator.CreateInstance(type);
            }
            if (type.IsAbstract || type.IsGenericType || type.GetConstructor(c_ctorFlags, null, Type.EmptyTypes, null) == null)
            {
                return null;
            }
            if (!typeof(Events.UnityEventBase).IsAssignableFrom(type) && (!IsSerializableClass(type) || depth > 6))
            {
                return null;
            }
            object value = Activator.CreateInstance(type, true);
            FillDefaults(value, depth + 1);
            return value;
        }
    }

    public class ScriptableObject : Object
    {
    }

    public class Texture : Object
    {
    }

    // No assets are loaded from disk: there is nothing to unload
    public static class Resources
    {
        public static void UnloadUnusedAssets()
        {
        }
    }

    public class Sprite : Object
    {
    }

    public class Shader : Object
    {
    }

    public class AudioClip : Object
    {
    }

    public class Material : Object
    {
        private readonly Dictionary<string, float> m_floats = new Dictionary<string, float>();

        public Material(Material source)
        {
            if ((object)source != null)
            {
                name = source.name;
                m_floats = new Dictionary<string, float>(source.m_floats);
            }
        }

        public void SetFloat(string propertyName, float value)
        {
            m_floats[propertyName] = value;
        }
    }

    public class MissingReferenceException : Exception
    {
        public MissingReferenceException(string message) : base(message)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class SpaceAttribute : Attribute
    {
        public SpaceAttribute(float height)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public sealed class RequireComponent : Attribute
    {
        internal readonly Type m_type;

        public RequireComponent(Type requiredComponent)
        {
            m_type = requiredComponent;
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class CreateAssetMenuAttribute : Attribute
    {
        public string menuName { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName)
        {
        }
    }
}
