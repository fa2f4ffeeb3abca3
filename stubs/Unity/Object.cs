// Stand-in for the Unity engine (UnityEngine): Object (null-on-destroy, Destroy, Instantiate, Find), assets, ScriptableObject and attributes. Not Unity's code; written from the game's calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        private static int s_nextId;

        private string m_name = "";
        private int m_id = ++s_nextId;
        internal bool m_destroyed;

        public virtual string name
        {
            get { return m_name; }
            set { m_name = value; }
        }

        public int GetInstanceID()
        {
            return m_id;
        }

        internal static bool IsAlive(Object o)
        {
            return (object)o != null && !o.m_destroyed;
        }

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

        internal virtual Object CloneAsset()
        {
            Object copy = (Object)MemberwiseClone();
            copy.m_id = ++s_nextId;
            return copy;
        }

        public override bool Equals(object other)
        {
            return ReferenceEquals(this, other);
        }

        public override int GetHashCode()
        {
            return m_id;
        }

        public override string ToString()
        {
            return m_destroyed ? "null" : name + " (" + GetType().FullName + ")";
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

        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets)
        {
            EngineLoop.DestroyNow(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject;
            Component c = target as Component;
            if ((object)c != null)
            {
                go = c.gameObject;
            }
            if (IsAlive(go))
            {
                go.transform.root.gameObject.m_dontDestroyOnLoad = true;
            }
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

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            return (T)Cloner.Clone(original, parent, false, true, position, rotation);
        }

        public static Object Instantiate(Object original)
        {
            return Cloner.Clone(original, null, true, false, Vector3.zero, Quaternion.identity);
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            return Cloner.Clone(original, null, false, true, position, rotation);
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (Object o in EngineLoop.FindLive(typeof(T)))
            {
                return (T)o;
            }
            return null;
        }

        public static Object FindObjectOfType(Type type)
        {
            foreach (Object o in EngineLoop.FindLive(type))
            {
                return o;
            }
            return null;
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            List<T> list = new List<T>();
            foreach (Object o in EngineLoop.FindLive(typeof(T)))
            {
                list.Add((T)o);
            }
            return list.ToArray();
        }

        public static Object[] FindObjectsOfType(Type type)
        {
            return new List<Object>(EngineLoop.FindLive(type)).ToArray();
        }
    }

    // Copies a GameObject hierarchy (or an asset) for Object.Instantiate.
    internal static class Cloner
    {
        private const BindingFlags c_fieldFlags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        public static Object Clone(Object original, Transform parent, bool worldPositionStays, bool setPose, Vector3 position, Quaternion rotation)
        {
            if (!Object.IsAlive(original))
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            Component originalComponent = original as Component;
            GameObject originalGo = (object)originalComponent != null ? originalComponent.gameObject : original as GameObject;
            if ((object)originalGo == null)
            {
                Object asset = original.CloneAsset();
                for (Type type = asset.GetType(); type != typeof(Object); type = type.BaseType)
                {
                    foreach (FieldInfo f in type.GetFields(c_fieldFlags))
                    {
                        if (IsSerialized(f))
                        {
                            f.SetValue(asset, CloneValue(f.GetValue(asset), null, 0));
                        }
                    }
                }
                asset.name = original.name + "(Clone)";
                return asset;
            }

            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            List<Component> pairs = new List<Component>();
            GameObject root = CloneTree(originalGo, map, pairs);
            root.name = originalGo.name + "(Clone)";
            for (int i = 0; i < pairs.Count; i += 2)
            {
                CopyFields(pairs[i], pairs[i + 1], map);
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

        internal static bool IsSerialized(FieldInfo f)
        {
            if (f.IsStatic || f.IsInitOnly || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false))
            {
                return false;
            }
            return f.IsPublic || f.IsDefined(typeof(SerializeField), false);
        }

        private static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != null && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(c_fieldFlags))
                {
                    if (!IsSerialized(f))
                    {
                        continue;
                    }
                    object value = f.GetValue(from);
                    if (value is Events.UnityEventBase)
                    {
                        if (f.GetValue(to) == null)
                        {
                            f.SetValue(to, Activator.CreateInstance(value.GetType(), true));
                        }
                        continue;
                    }
                    f.SetValue(to, CloneValue(value, map, 0));
                }
            }
        }

        // Objects are remapped into the clone; arrays, lists and [Serializable] classes are copied; the rest is kept.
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
                if (map != null && map.TryGetValue(obj, out mapped))
                {
                    return mapped;
                }
                return obj;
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
            if (!IsSerializableClass(type))
            {
                return value;
            }
            if (value is Events.UnityEventBase)
            {
                return Activator.CreateInstance(type, true);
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
            for (Type t = type; t != null && t != typeof(Object) && t != typeof(object) && t != typeof(ValueType); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(c_fieldFlags))
                {
                    if (IsSerialized(f))
                    {
                        f.SetValue(clone, CloneValue(f.GetValue(value), map, depth + 1));
                    }
                }
            }
            return clone;
        }

        // Like Unity's serializer, a new component has no null UnityEvent, string, array or List in its serialized fields.
        internal static void FillDefaults(object target, int depth)
        {
            for (Type t = target.GetType(); t != null && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(c_fieldFlags))
                {
                    if (!IsSerialized(f) || f.FieldType.IsValueType || f.GetValue(target) != null)
                    {
                        continue;
                    }
                    object value = NewDefault(f.FieldType, depth);
                    if (value != null)
                    {
                        f.SetValue(target, value);
                    }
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
            if (type.IsAbstract || type.IsInterface || typeof(Object).IsAssignableFrom(type) || typeof(Delegate).IsAssignableFrom(type) || type.IsGenericType)
            {
                return null;
            }
            if (!typeof(Events.UnityEventBase).IsAssignableFrom(type) && (!IsSerializableClass(type) || depth > 6))
            {
                return null;
            }
            if (type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null)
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
        public static T CreateInstance<T>() where T : ScriptableObject
        {
            return (T)CreateInstance(typeof(T));
        }

        public static ScriptableObject CreateInstance(Type type)
        {
            ScriptableObject so = (ScriptableObject)Activator.CreateInstance(type, true);
            Cloner.FillDefaults(so, 0);
            EngineLoop.SendMessage(so, "Awake");
            EngineLoop.SendMessage(so, "OnEnable");
            return so;
        }
    }

    public class Texture : Object
    {
        public int width { get; set; }
        public int height { get; set; }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }
    }

    public class Sprite : Object
    {
        public Texture texture { get; set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            Sprite s = new Sprite();
            s.texture = texture;
            return s;
        }
    }

    public struct Rect
    {
        public float x;
        public float y;
        public float width;
        public float height;

        public Rect(float x, float y, float width, float height)
        {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }

        public Vector2 size { get { return new Vector2(width, height); } }
        public Vector2 center { get { return new Vector2(x + width * 0.5f, y + height * 0.5f); } }
    }

    public class Shader : Object
    {
        public static Shader Find(string name)
        {
            Shader s = new Shader();
            s.name = name;
            return s;
        }
    }

    public class Material : Object
    {
        private Dictionary<string, float> m_floats = new Dictionary<string, float>();
        private Dictionary<string, Color> m_colors = new Dictionary<string, Color>();

        public Material(Shader shader)
        {
            this.shader = shader;
        }

        public Material(Material source)
        {
            if ((object)source != null)
            {
                name = source.name;
                shader = source.shader;
                mainTexture = source.mainTexture;
                m_floats = new Dictionary<string, float>(source.m_floats);
                m_colors = new Dictionary<string, Color>(source.m_colors);
            }
        }

        public Shader shader { get; set; }
        public Texture mainTexture { get; set; }

        public Color color
        {
            get { return GetColor("_Color"); }
            set { SetColor("_Color", value); }
        }

        public void SetFloat(string propertyName, float value)
        {
            m_floats[propertyName] = value;
        }

        public float GetFloat(string propertyName)
        {
            float v;
            return m_floats.TryGetValue(propertyName, out v) ? v : 0f;
        }

        public void SetColor(string propertyName, Color value)
        {
            m_colors[propertyName] = value;
        }

        public Color GetColor(string propertyName)
        {
            Color c;
            return m_colors.TryGetValue(propertyName, out c) ? c : Color.white;
        }

        internal override Object CloneAsset()
        {
            return new Material(this);
        }

        public bool HasProperty(string propertyName)
        {
            return m_floats.ContainsKey(propertyName) || m_colors.ContainsKey(propertyName);
        }
    }

    public class AudioClip : Object
    {
        public float length { get; set; }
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
        public readonly float height;

        public SpaceAttribute()
        {
            height = 8f;
        }

        public SpaceAttribute(float height)
        {
            this.height = height;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HeaderAttribute : Attribute
    {
        public readonly string header;

        public HeaderAttribute(string header)
        {
            this.header = header;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class TooltipAttribute : Attribute
    {
        public readonly string tooltip;

        public TooltipAttribute(string tooltip)
        {
            this.tooltip = tooltip;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class RangeAttribute : Attribute
    {
        public readonly float min;
        public readonly float max;

        public RangeAttribute(float min, float max)
        {
            this.min = min;
            this.max = max;
        }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0;
        public Type m_Type1;
        public Type m_Type2;

        public RequireComponent(Type requiredComponent)
        {
            m_Type0 = requiredComponent;
        }

        public RequireComponent(Type requiredComponent, Type requiredComponent2)
        {
            m_Type0 = requiredComponent;
            m_Type1 = requiredComponent2;
        }

        public RequireComponent(Type requiredComponent, Type requiredComponent2, Type requiredComponent3)
        {
            m_Type0 = requiredComponent;
            m_Type1 = requiredComponent2;
            m_Type2 = requiredComponent3;
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class CreateAssetMenuAttribute : Attribute
    {
        public string menuName { get; set; }
        public string fileName { get; set; }
        public int order { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName)
        {
            componentMenu = menuName;
        }

        public AddComponentMenu(string menuName, int order)
        {
            componentMenu = menuName;
            componentOrder = order;
        }

        public string componentMenu { get; private set; }
        public int componentOrder { get; private set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class DisallowMultipleComponent : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute
    {
    }
}
