// Stand-in for the Unity engine (Resources, TextAsset and the JSON prefab format).
//
// Resources live in the folder Resources/ beside the program (src/Resources is copied there).
//  - Text assets: any file "<path>.txt|.json|.bytes|.csv|.xml" -> TextAsset.
//  - Prefabs: "<path>.prefab.json", one game object:
//      { "name": "Root", "active": true, "layer": 0, "tag": "Untagged",
//        "localPosition": [x,y,z], "localRotation": [ex,ey,ez] (Euler), "localScale": [x,y,z],
//        "components": [ { "type": "Namespace.TypeName", "<field or property>": value, ... } ],
//        "children": [ { ...same shape... } ] }
//    Values: numbers, strings, bools, enum names, arrays/lists, [x,y(,z,w)] for vectors, colours and Euler rotations,
//    objects for [Serializable] classes, and
//      { "$ref": "Child/Grandchild" } or { "$ref": "Child:TypeName" }  an object of this prefab ("" = the root),
//      { "$resource": "Path/In/Resources" }                            another resource,
//      { "$type": "AudioClip", "name": "Ding", "m_Length": 0.5 }        a new asset object with those members.
//  - Other assets: "<path>.asset.json" holding { "$type": ..., members } ; any other file "<path>.<ext>" gives a
//    blank placeholder of the requested type (Sprite, AudioClip, Texture2D...) named after it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Unity loads resources from assets packed into the build, while here each Load reads files
    /// from disk on first request and caches the result per path and type, with prefab JSON built
    /// by PrefabReader and scene loads left to the host.
    /// </summary>
    public class TextAsset : Object
    {
        readonly byte[] data;
        public TextAsset() : this("") { }
        public TextAsset(string text) { data = System.Text.Encoding.UTF8.GetBytes(text); }
        internal TextAsset(string name, byte[] bytes) { this.name = name; data = bytes; }
        public string text => System.Text.Encoding.UTF8.GetString(data);
        public byte[] bytes => data;
        public override string ToString() => text;
    }

    public static class Resources
    {
        static readonly string[] textExtensions = { ".txt", ".json", ".bytes", ".csv", ".xml", ".html", ".yaml" };
        static readonly Dictionary<(string, Type), Object> cache = new Dictionary<(string, Type), Object>();
        static string Root => Path.Combine(AppContext.BaseDirectory, "Resources");
        internal static void Clear() => cache.Clear();

        public static Object Load(string path) => Load(path, typeof(Object));
        public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));
        public static Object Load(string path, Type systemTypeInstance)
        {
            if (cache.TryGetValue((path, systemTypeInstance), out Object o) && o != null) return o;
            o = LoadFile(path, systemTypeInstance);
            if (o != null) cache[(path, systemTypeInstance)] = o;
            return o;
        }

        public static T[] LoadAll<T>(string path) where T : Object => LoadAll(path, typeof(T)).Cast<T>().ToArray();
        public static Object[] LoadAll(string path) => LoadAll(path, typeof(Object));
        public static Object[] LoadAll(string path, Type systemTypeInstance)
        {
            string dir = Path.Combine(Root, path);
            if (!Directory.Exists(dir)) return new Object[0];
            return Directory.GetFiles(dir, "*", SearchOption.AllDirectories)
                .Select(f => Path.GetRelativePath(Root, f).Replace('\\', '/'))
                .Select(f => f.Substring(0, f.IndexOf('.', f.LastIndexOf('/') + 1) is int i && i > 0 ? i : f.Length))
                .Distinct().Select(p => Load(p, systemTypeInstance)).Where(o => o != null).ToArray();
        }

        /// <summary>
        /// Only scene objects and the objects Resources.Load has cached, with the children of
        /// cached prefabs, are searched, a narrower set than Unity's, which covers every loaded
        /// object.
        /// </summary>
        public static Object[] FindObjectsOfTypeAll(Type type)
        {
            IEnumerable<GameObject> trees = EngineHost.sceneObjects.Concat(cache.Values.OfType<GameObject>().SelectMany(g => g.GetComponentsInChildren<Transform>(true)).Select(t => t.gameObject));
            IEnumerable<Object> all = trees.Distinct().SelectMany(g => g.components.Cast<Object>().Prepend(g)).Concat(cache.Values);
            Object[] found = all.Distinct().Where(type.IsInstanceOfType).ToArray();
            Array result = Array.CreateInstance(type, found.Length);
            Array.Copy(found, result, found.Length);
            return (Object[])result;
        }
        public static T[] FindObjectsOfTypeAll<T>() where T : Object => FindObjectsOfTypeAll(typeof(T)).Cast<T>().ToArray();

        /// <summary>
        /// Nothing is freed and the operation is complete before it is returned, whereas Unity
        /// unloads unused assets over later frames.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() { var op = new AsyncOperation(); op.Complete(); return op; }
        /// <summary>
        /// The asset stays loaded and cached here, while Unity unloads it.
        /// </summary>
        public static void UnloadAsset(Object assetToUnload) { }

        static Object LoadFile(string path, Type type)
        {
            string dir = Path.GetDirectoryName(Path.Combine(Root, path)), stem = Path.GetFileName(path);
            if (!Directory.Exists(dir)) return null;
            string[] files = Directory.GetFiles(dir, stem + ".*").Where(f => Path.GetFileName(f).StartsWith(stem + ".")).OrderBy(f => f).ToArray();
            string File(string ext) => files.FirstOrDefault(f => f.EndsWith(ext, StringComparison.OrdinalIgnoreCase));

            string prefab = File(".prefab.json");
            if (prefab != null && (type == typeof(Object) || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type) || type.IsInterface))
            {
                GameObject go = cache.TryGetValue((path, typeof(GameObject)), out Object cached) ? (GameObject)cached : new PrefabReader(path).Read(JObject.Parse(System.IO.File.ReadAllText(prefab)));
                cache[(path, typeof(GameObject))] = go;
                return type == typeof(Object) || type == typeof(GameObject) ? go : go.GetComponent(type);
            }
            string asset = File(".asset.json");
            if (asset != null)
            {
                object o = new PrefabReader(path).Value(JObject.Parse(System.IO.File.ReadAllText(asset)), type);
                if (o is Object uo && type.IsInstanceOfType(uo)) { if (string.IsNullOrEmpty(uo.name)) uo.name = stem; return uo; }
            }
            string text = files.FirstOrDefault(f => !f.EndsWith(".prefab.json") && !f.EndsWith(".asset.json") && textExtensions.Contains(Path.GetExtension(f).ToLowerInvariant()));
            if (text != null && (type == typeof(Object) || type == typeof(TextAsset)))
                return new TextAsset(stem, System.IO.File.ReadAllBytes(text));
            if (files.Length > 0 && !type.IsAbstract && type != typeof(Object) && typeof(Object).IsAssignableFrom(type) && !typeof(Component).IsAssignableFrom(type) && type != typeof(GameObject))
            {
                var placeholder = (Object)Activator.CreateInstance(type, true);
                placeholder.name = stem;
                return placeholder;
            }
            return null;
        }
    }

    // Builds prefab assets (inactive, outside any scene) from the JSON format described above.
    sealed class PrefabReader
    {
        readonly string source;
        GameObject root;
        readonly List<Action> references = new List<Action>();
        static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();

        internal PrefabReader(string source) { this.source = source; }

        internal GameObject Read(JObject json)
        {
            var fields = new List<(Component, JObject)>();
            root = Build(json, null, fields);
            foreach (var (c, j) in fields) Apply(c, j, "type");
            foreach (Action a in references) a();
            return root;
        }

        GameObject Build(JObject j, Transform parent, List<(Component, JObject)> fields)
        {
            var go = new GameObject((string)j["name"] ?? "GameObject", false) { isAsset = parent == null };
            if (parent != null) go.transform.SetParent(parent, false);
            go.activeSelfField = (bool?)j["active"] ?? true;
            go.layer = (int?)j["layer"] ?? 0;
            go.tag = (string)j["tag"] ?? "Untagged";
            if (j["localPosition"] != null) go.transform.localPosition = (Vector3)Value(j["localPosition"], typeof(Vector3));
            if (j["localRotation"] != null) go.transform.localRotation = (Quaternion)Value(j["localRotation"], typeof(Quaternion));
            if (j["localScale"] != null) go.transform.localScale = (Vector3)Value(j["localScale"], typeof(Vector3));
            foreach (JObject c in (j["components"] as JArray ?? new JArray()).Cast<JObject>())
            {
                Type t = FindType((string)c["type"]);
                fields.Add((t == typeof(Transform) ? go.transform : go.AddComponent(t), c));
            }
            foreach (JObject child in (j["children"] as JArray ?? new JArray()).Cast<JObject>()) Build(child, go.transform, fields);
            return go;
        }

        static Type FindType(string name)
        {
            if (types.TryGetValue(name, out Type t)) return t;
            IEnumerable<Type> all = AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => { try { return a.GetTypes(); } catch (ReflectionTypeLoadException e) { return e.Types.Where(x => x != null); } });
            t = all.FirstOrDefault(x => x.FullName == name) ?? all.FirstOrDefault(x => x.Name == name && typeof(Object).IsAssignableFrom(x))
                ?? throw new ArgumentException("Unknown type in resource: " + name);
            return types[name] = t;
        }

        void Apply(object target, JObject j, params string[] skip)
        {
            foreach (JProperty p in j.Properties())
            {
                if (skip.Contains(p.Name)) continue;
                MemberInfo m = Member(target.GetType(), p.Name) ?? throw new ArgumentException($"{source}: {target.GetType().Name} has no member '{p.Name}'");
                Type mt = m is FieldInfo f ? f.FieldType : ((PropertyInfo)m).PropertyType;
                void Set(object v) { if (m is FieldInfo fi) fi.SetValue(target, v); else ((PropertyInfo)m).SetValue(target, v); }
                if (p.Value is JObject o && o["$ref"] != null) references.Add(() => Set(Ref((string)o["$ref"], mt)));
                else Set(Value(p.Value, mt));
            }
        }

        static MemberInfo Member(Type t, string name)
        {
            for (; t != null; t = t.BaseType)
            {
                const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
                MemberInfo m = (MemberInfo)t.GetField(name, flags) ?? t.GetProperty(name, flags);
                if (m is FieldInfo || m is PropertyInfo p && p.CanWrite) return m;
            }
            return null;
        }

        Object Ref(string path, Type wanted)
        {
            string[] parts = path.Split(':');
            Transform t = parts[0] == "" || parts[0] == "." ? root.transform : root.transform.Find(parts[0])
                ?? throw new ArgumentException($"{source}: no object '{parts[0]}'");
            Type type = parts.Length > 1 ? FindType(parts[1]) : wanted;
            if (type == typeof(GameObject) || type == typeof(Object)) return t.gameObject;
            return t.GetComponent(type);
        }

        internal object Value(JToken j, Type t)
        {
            if (j.Type == JTokenType.Null) return null;
            if (j is JObject o)
            {
                if (o["$resource"] != null) return Resources.Load((string)o["$resource"], t);
                if (o["$type"] != null)
                {
                    object made = Activator.CreateInstance(FindType((string)o["$type"]), true);
                    Apply(made, o, "$type");
                    return made;
                }
            }
            if (t == typeof(Vector2) || t == typeof(Vector3) || t == typeof(Vector4) || t == typeof(Color) || t == typeof(Quaternion))
            {
                float[] v = j is JArray a ? a.Select(x => (float)x).ToArray()
                    : new[] { "x", "y", "z", "w" }.Select(k => (float?)(j[k] ?? j[k == "x" ? "r" : k == "y" ? "g" : k == "z" ? "b" : "a"]) ?? float.NaN).TakeWhile(f => !float.IsNaN(f)).ToArray();
                float At(int i, float d) => i < v.Length ? v[i] : d;
                if (t == typeof(Vector2)) return new Vector2(At(0, 0), At(1, 0));
                if (t == typeof(Vector3)) return new Vector3(At(0, 0), At(1, 0), At(2, 0));
                if (t == typeof(Vector4)) return new Vector4(At(0, 0), At(1, 0), At(2, 0), At(3, 0));
                if (t == typeof(Color)) return new Color(At(0, 0), At(1, 0), At(2, 0), At(3, 1));
                return v.Length == 4 ? new Quaternion(v[0], v[1], v[2], v[3]) : Quaternion.Euler(At(0, 0), At(1, 0), At(2, 0));
            }
            if (t.IsArray || t.IsGenericType && typeof(IList).IsAssignableFrom(t))
            {
                Type e = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
                var items = (JArray)j;
                IList list = t.IsArray ? Array.CreateInstance(e, items.Count) : (IList)Activator.CreateInstance(t);
                for (int i = 0; i < items.Count; i++)
                {
                    int index = i;
                    object v = items[i] is JObject r && r["$ref"] != null ? null : Value(items[i], e);
                    if (t.IsArray) list[i] = v; else list.Add(v);
                    if (items[i] is JObject rr && rr["$ref"] != null) references.Add(() => list[index] = Ref((string)rr["$ref"], e));
                }
                return list;
            }
            if (j is JObject obj && !t.IsPrimitive && t != typeof(string))
            {
                object made = Activator.CreateInstance(t, true);
                Apply(made, obj);
                return made;
            }
            if (t.IsEnum) return j.Type == JTokenType.String ? Enum.Parse(t, (string)j) : Enum.ToObject(t, (int)j);
            return j.ToObject(t);
        }
    }
}
