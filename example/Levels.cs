// Does Unity's scene loading for the example and the tests: Application.LoadLevel of a level builds the
// objects of its row in the level table (Levels.txt) and fills their serialized fields still null, as the
// scene file would:
//   - a field of a component type points at the component of that type on the same object, else on one
//     of the level's root objects (a dialog's reference to its screen); else it gets a new child object
//     carrying that component, built in turn;
//   - a GameObject or Transform field gets a new child object, with the components the table names
//     (and the objects the table puts under it, "Owner.field/Object"), or the level's root object the
//     table names ("@Object"), or the object at that path under the component's object ("@a/b");
//   - an array or list of objects gets the number of elements the table gives, else a few;
//   - a Sprite, Texture, Material, AudioClip or other asset gets a blank placeholder;
//   - a prefab field is built under an inactive holder, out of the scene, so that instantiating it
//     gives an active copy; its own root stands for the level's roots, and a field of a type that
//     holds it is left null there.
// A level's objects wake up once all of them are built.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using MMO.Client.Unity.Reseption;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace Example
{
    public static class Levels
    {
        private const int c_defaultCount = 3;
        private const BindingFlags c_fieldFlags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        // How an object or a field is built: the words of its line in the table
        private sealed class Spec
        {
            public readonly List<Type> Types = new List<Type>();
            public int Count = -1;
            public bool Inactive;
            public bool Prefab;
            public bool Null;
            public string Value;
            public Type Owner;
            public string OwnerName;
            public FieldInfo Field;
            // "@Root": the field holds that root object of the level (or its component of the field's type),
            // or the object at that path under the component's object
            public string Ref;
            // "Owner.field/Child": an object under the field's new object
            public string Child;
        }

        private sealed class Row
        {
            public readonly List<KeyValuePair<string, Spec>> Roots = new List<KeyValuePair<string, Spec>>();
            public readonly List<Spec> Fields = new List<Spec>();
            public readonly List<Spec> Children = new List<Spec>();

            public Spec Field(Type owner, GameObject go, FieldInfo field)
            {
                Spec found = Fields.Find(it => it.Field == field && it.Owner.IsAssignableFrom(owner) && (it.OwnerName == null || it.OwnerName == go.name));
                return found ?? s_none;
            }
        }

        private static readonly Spec s_none = new Spec();
        private static Dictionary<string, Row> s_table;
        private static GameObject s_prefabs;
        // the root objects of the level being built
        private static List<GameObject> s_roots = new List<GameObject>();
        // the types of the objects being built, that a prefab can't hold again
        private static readonly List<Type> s_building = new List<Type>();

        // Loads the Start level, as the game starts
        public static void Open()
        {
            s_table = null;
            Application.LevelLoaded = Build;
            Application.LoadLevel("Start");
            EngineLoop.LoadPendingLevel();
        }

        public static void Build(string level)
        {
            Console.WriteLine("Level loaded: " + level);
            Row row;
            if (!Table().TryGetValue(level, out row))
            {
                Console.WriteLine("Level \"" + level + "\" has no row in the level table: it loads empty");
                return;
            }

            List<Component> scene = new List<Component>();
            List<GameObject> roots = new List<GameObject>();
            foreach (KeyValuePair<string, Spec> root in row.Roots)
            {
                int slash = root.Key.IndexOf('/');
                GameObject go = new GameObject(root.Key.Substring(slash + 1));
                if (slash > 0)
                    go.transform.SetParent(roots.Find(r => r.name == root.Key.Substring(0, slash)).transform, false);
                go.SetActive(false);
                foreach (Type type in root.Value.Types)
                    scene.Add(go.AddComponent(type));
                roots.Add(go);
            }
            s_roots = roots;
            foreach (GameObject go in roots)
            {
                Fill(row, go, go, scene);
                Fill(row, go.transform, go, scene);
            }
            foreach (Component c in scene.ToArray())
                Fill(row, c, c.gameObject, scene);
            for (int i = 0; i < roots.Count; i++)
                roots[i].SetActive(!row.Roots[i].Value.Inactive);
        }

        private static Dictionary<string, Row> Table()
        {
            if (s_table != null)
                return s_table;
            s_table = new Dictionary<string, Row>();
            Row row = null;
            using (StreamReader reader = new StreamReader(typeof(Levels).Assembly.GetManifestResourceStream("Levels.txt")))
            {
                for (string line = reader.ReadLine(); line != null; line = reader.ReadLine())
                {
                    line = line.Trim();
                    if (line.Length == 0 || line.StartsWith("#"))
                        continue;
                    if (line.StartsWith("level "))
                    {
                        row = new Row();
                        s_table.Add(line.Substring(6).Trim(), row);
                        continue;
                    }
                    int colon = line.IndexOf(':');
                    int equals = line.IndexOf('=');
                    int at = colon < 0 || (equals >= 0 && equals < colon) ? equals : colon;
                    string key = line.Substring(0, at).Trim();
                    Spec spec = new Spec();
                    if (at == equals)
                        spec.Value = line.Substring(at + 1).Trim();
                    else
                        foreach (string word in line.Substring(at + 1).Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries))
                            Read(spec, word);

                    int dot = key.LastIndexOf('.');
                    if (dot < 0)
                    {
                        row.Roots.Add(new KeyValuePair<string, Spec>(key, spec));
                        continue;
                    }
                    int slash = key.IndexOf('/');
                    if (slash > 0 && key.LastIndexOf('.', slash) > 0)
                    {
                        dot = key.LastIndexOf('.', slash);
                        spec.Child = key.Substring(slash + 1);
                        key = key.Substring(0, slash);
                    }
                    string owner = key.Substring(0, dot);
                    spec.Owner = FindType(TypeName(owner));
                    spec.OwnerName = Selector(owner);
                    spec.Field = FindField(spec.Owner, key.Substring(dot + 1));
                    if (spec.Field == null)
                        throw new ArgumentException("Levels.txt: no field " + key);
                    (spec.Child != null ? row.Children : row.Fields).Add(spec);
                }
            }
            return s_table;
        }

        private static void Read(Spec spec, string word)
        {
            int count;
            if (word == "inactive")
                spec.Inactive = true;
            else if (word == "prefab")
                spec.Prefab = true;
            else if (word == "null")
                spec.Null = true;
            else if (word.StartsWith("@"))
                spec.Ref = word.Substring(1);
            else if (int.TryParse(word, out count))
                spec.Count = count;
            else if (word.StartsWith("$"))
                spec.Types.Add(FindType(RemoteSettings.GetString(word.Substring(1, word.IndexOf('=') - 1), word.Substring(word.IndexOf('=') + 1))));
            else
                spec.Types.Add(FindType(word));
        }

        // The fields Unity serializes: public or [SerializeField], declared below the engine's classes
        private static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (Type t = type; t != null && t.Assembly != typeof(object).Assembly; t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(c_fieldFlags))
                {
                    if (!f.IsInitOnly && !f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField), false)))
                        yield return f;
                }
            }
        }

        private static void Fill(Row row, object target, GameObject owner, List<Component> scope)
        {
            // the values the table sets, on any field (a GameObject's layer too)
            foreach (Spec spec in row.Fields)
            {
                if (spec.Value != null && spec.Owner.IsInstanceOfType(target) && (spec.OwnerName == null || spec.OwnerName == owner.name))
                    spec.Field.SetValue(target, Parse(spec.Value, spec.Field.FieldType));
            }
            foreach (FieldInfo f in SerializedFields(target.GetType()))
            {
                Spec spec = row.Field(target.GetType(), owner, f);
                Type type = f.FieldType;
                object value = f.GetValue(target);
                if (spec.Value != null || spec.Null || type.IsValueType)
                {
                    // elements the table set (as JSON) get their objects as the scene holds them
                    if (spec.Value != null && value is IList && type.IsArray && IsSerializable(type.GetElementType()))
                        foreach (object item in (IList)value)
                            Fill(row, item, owner, scope);
                }
                else if (type.IsArray || (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)))
                {
                    Type element = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
                    bool build = typeof(Object).IsAssignableFrom(element) || IsSerializable(element);
                    if (value != null && (!build || ((IList)value).Count > 0))
                        continue;
                    int count = !build ? 0 : spec.Count >= 0 ? spec.Count : c_defaultCount;
                    IList list = type.IsArray ? Array.CreateInstance(element, count) : (IList)Activator.CreateInstance(type);
                    for (int i = 0; i < count; i++)
                    {
                        object item = Make(row, element, f.Name + "[" + i + "]", spec, owner, scope, false, null);
                        if (type.IsArray)
                            list[i] = item;
                        else
                            list.Add(item);
                    }
                    f.SetValue(target, list);
                }
                else if (value == null)
                {
                    List<Spec> children = row.Children.FindAll(c => c.Field == f && c.Owner.IsInstanceOfType(target) && (c.OwnerName == null || c.OwnerName == owner.name));
                    f.SetValue(target, type == typeof(string) ? "" : Make(row, type, f.Name, spec, owner, scope, true, children));
                }
                else if (IsSerializable(type))
                {
                    Fill(row, value, owner, scope);
                }
            }
        }

        // The value of a field or an element: a level's component, a new child object, a placeholder asset or a [Serializable] class
        private static object Make(Row row, Type type, string name, Spec spec, GameObject owner, List<Component> scope, bool shared, List<Spec> children)
        {
            if (spec.Ref != null)
            {
                GameObject root = Under(owner.transform, spec.Ref) ?? s_roots.Find(r => r.name == spec.Ref);
                if (root == null)
                    throw new ArgumentException("Levels.txt: no object " + spec.Ref);
                if (type == typeof(GameObject))
                    return root;
                return typeof(Transform).IsAssignableFrom(type) ? root.transform : Array.Find(root.GetComponents<Component>(), type.IsInstanceOfType);
            }
            if (IsSerializable(type))
            {
                if (s_building.Contains(type))
                    return null;
                object value = Activator.CreateInstance(type, true);
                s_building.Add(type);
                Fill(row, value, owner, scope);
                s_building.Remove(type);
                return value;
            }
            if (!typeof(Object).IsAssignableFrom(type))
                return null;
            if (type != typeof(GameObject) && !typeof(Component).IsAssignableFrom(type))
            {
                Type asset = spec.Types.Count > 0 ? spec.Types[0] : type;
                if (asset.IsAbstract)
                    return null;
                Object placeholder = asset == typeof(Material) ? new Material(null) : (Object)Activator.CreateInstance(asset, true);
                placeholder.name = name;
                return placeholder;
            }

            if (shared && spec.Types.Count == 0 && !spec.Prefab && !typeof(Transform).IsAssignableFrom(type) && type != typeof(GameObject))
            {
                Component found = Array.Find(owner.GetComponents<Component>(), type.IsInstanceOfType) ?? scope.Find(type.IsInstanceOfType);
                if (found != null)
                    return found;
            }
            if (spec.Types.Count == 0 && s_building.Exists(type.IsAssignableFrom))
                return null;
            List<Type> types = new List<Type>(spec.Types);
            if (type == typeof(RectTransform) || (!typeof(Transform).IsAssignableFrom(type) && type != typeof(GameObject) && !types.Exists(type.IsAssignableFrom)))
            {
                if (type.IsAbstract)
                    return null;
                types.Insert(0, type);
            }

            GameObject go = new GameObject(name);
            go.transform.SetParent(spec.Prefab ? Prefabs() : owner.transform, false);
            go.SetActive(!spec.Inactive);
            List<Component> added = new List<Component>();
            foreach (Type t in types)
                added.Add(go.AddComponent(t));
            Fill(row, go, go, scope);
            Fill(row, go.transform, go, scope);
            List<Component> own = spec.Prefab ? added : scope;
            s_building.AddRange(types);
            foreach (Component c in added)
                Fill(row, c, go, own);
            s_building.RemoveRange(s_building.Count - types.Count, types.Count);
            // the objects the table puts under it, whose components find the ones above them
            if (children != null && children.Count > 0)
            {
                List<Component> inner = new List<Component>(added);
                inner.AddRange(own);
                foreach (Spec child in children)
                {
                    GameObject cgo = new GameObject(child.Child);
                    cgo.transform.SetParent(go.transform, false);
                    cgo.SetActive(!child.Inactive);
                    List<Component> parts = new List<Component>();
                    foreach (Type t in child.Types)
                        parts.Add(cgo.AddComponent(t));
                    Fill(row, cgo, cgo, inner);
                    Fill(row, cgo.transform, cgo, inner);
                    foreach (Component c in parts)
                        Fill(row, c, cgo, inner);
                }
            }
            if (type == typeof(GameObject))
                return go;
            return typeof(Transform).IsAssignableFrom(type) ? go.transform : added.Find(type.IsInstanceOfType);
        }

        // The object at a path of names under that object, if there is one
        private static GameObject Under(Transform t, string path)
        {
            foreach (string name in path.Split('/'))
            {
                Transform found = null;
                for (int i = 0; t != null && i < t.childCount; i++)
                {
                    if (t.GetChild(i).name == name)
                        found = t.GetChild(i);
                }
                t = found;
            }
            return t == null ? null : t.gameObject;
        }

        private static bool IsSerializable(Type type)
        {
            bool gameStruct = type.IsValueType && !type.IsPrimitive && !type.IsEnum && type.Assembly != typeof(Component).Assembly;
            return (type.IsClass || gameStruct) && type.IsSerializable && type.Assembly != typeof(object).Assembly && !typeof(Object).IsAssignableFrom(type) && !typeof(Delegate).IsAssignableFrom(type);
        }

        // Prefabs are not in the scene: they sit under an inactive holder that level loads keep
        private static Transform Prefabs()
        {
            if (s_prefabs == null)
            {
                s_prefabs = new GameObject("Prefabs");
                s_prefabs.SetActive(false);
                Object.DontDestroyOnLoad(s_prefabs);
            }
            return s_prefabs.transform;
        }

        // ---- lookups shared with the command line's steps ----

        // A type of the game or the engine, by its name or its full name
        public static Type FindType(string name)
        {
            List<Type> found = new List<Type>();
            foreach (Assembly assembly in new[] { typeof(Rc).Assembly, typeof(Component).Assembly })
            {
                foreach (Type t in assembly.GetTypes())
                {
                    if (t.FullName == name)
                        return t;
                    if (t.Name == name)
                        found.Add(t);
                }
            }
            if (found.Count != 1)
                throw new ArgumentException((found.Count == 0 ? "no type " : "more than one type ") + name + (found.Count == 0 ? "" : ": " + string.Join(", ", found)));
            return found[0];
        }

        public static FieldInfo FindField(Type type, string name)
        {
            for (Type t = type; t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(name, c_fieldFlags) ?? t.GetField("<" + name + ">k__BackingField", c_fieldFlags);
                if (f != null)
                    return f;
            }
            return null;
        }

        // The one active and enabled component of that type (else its static Instance, made on first use);
        // "Type[name]" picks the one whose object has that name (an instance of that prefab) or shows that text
        public static Component Active(string name)
        {
            Type type = FindType(TypeName(name));
            string label = Selector(name);
            List<Component> found = new List<Component>();
            foreach (Component c in Object.FindObjectsOfType<Component>())
            {
                Behaviour b = c as Behaviour;
                if (type.IsInstanceOfType(c) && ((object)b == null || b.enabled) && (label == null || c.name == label || c.name == label + "(Clone)" || Texts(c).Exists(t => t.Value == label)))
                    found.Add(c);
            }
            PropertyInfo instance = type.GetProperty("Instance", BindingFlags.Public | BindingFlags.Static);
            if (found.Count == 0 && label == null && instance != null)
                found.Add((Component)instance.GetValue(null));
            if (found.Count != 1)
                throw new ArgumentException((found.Count == 0 ? "no active " : "more than one active ") + name);
            return found[0];
        }

        public static string TypeName(string name)
        {
            return name.IndexOf('[') < 0 ? name : name.Substring(0, name.IndexOf('['));
        }

        private static string Selector(string name)
        {
            int open = name.IndexOf('[');
            return open < 0 ? null : name.Substring(open + 1, name.LastIndexOf(']') - open - 1);
        }

        // The texts that show under a component's object (Text and InputField), each with its object's name:
        // active, and not under a CanvasGroup that hides them
        public static List<KeyValuePair<string, string>> Texts(Component component)
        {
            List<KeyValuePair<string, string>> texts = new List<KeyValuePair<string, string>>();
            foreach (Component c in component.GetComponentsInChildren<Component>())
            {
                string text = c is Text ? ((Text)c).text : c is InputField ? ((InputField)c).text : null;
                if (text != null && Shows(c.transform))
                    texts.Add(new KeyValuePair<string, string>(c.name, text));
            }
            return texts;
        }

        private static bool Shows(Transform t)
        {
            for (; t != null; t = t.parent)
            {
                foreach (CanvasGroup group in t.GetComponents<CanvasGroup>())
                {
                    if (group.alpha <= 0f)
                        return false;
                }
            }
            return true;
        }

        // A number, a text, an enum value, an x,y(,z,w) vector, a comma-separated list or an object's JSON
        public static object Parse(string text, Type type)
        {
            if (type == typeof(string))
                return text;
            if (type.IsArray || (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)))
            {
                Type element = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
                string[] parts = text.Split(',');
                IList list = type.IsArray ? Array.CreateInstance(element, parts.Length) : (IList)Activator.CreateInstance(type);
                for (int i = 0; i < parts.Length; i++)
                {
                    object item = element.GetConstructor(new[] { typeof(string) }) != null ? Activator.CreateInstance(element, parts[i]) : Parse(parts[i], element);
                    if (type.IsArray)
                        list[i] = item;
                    else
                        list.Add(item);
                }
                return list;
            }
            if (text.StartsWith("{"))
                return Newtonsoft.Json.JsonConvert.DeserializeObject(text, type);
            if (type.IsEnum)
                return Enum.Parse(type, text);
            if (type == typeof(Vector3) || type == typeof(Vector2) || type == typeof(Vector4) || type == typeof(Color))
            {
                string[] v = text.Split(',');
                float[] f = new float[4];
                for (int i = 0; i < v.Length && i < 4; i++)
                    f[i] = float.Parse(v[i], CultureInfo.InvariantCulture);
                if (type == typeof(Vector2))
                    return new Vector2(f[0], f[1]);
                if (type == typeof(Vector4))
                    return new Vector4(f[0], f[1], f[2], f[3]);
                if (type == typeof(Color))
                    return new Color(f[0], f[1], f[2], f[3]);
                return new Vector3(f[0], f[1], f[2]);
            }
            return Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
        }
    }
}
