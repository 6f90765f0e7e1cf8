// Stands in for Unity's Resources and AssetBundle. Resources come from Host.ResourcesPath: text assets from .txt/.bytes/.xml/.json/.csv,
// GameObjects from X.prefab JSON ({"components": [type names], "fields": {name: "Prefabs/Y" | ["Prefabs/Z", ...] | {child spec} | value}}; a prefab or child spec may say "active": false).
// An asset bundle is a folder: AssetBundle.LoadFromFile(path) opens the folder at path (null if missing); its files load as Resources do.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)] internal sealed class WireAttribute : Attribute { }

    public static partial class Resources
    {
        static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
        static readonly string[] textExt = { ".txt", ".bytes", ".xml", ".json", ".csv", ".html", ".htm", ".yaml" };

        public static Object Load(string path) => Load(path, typeof(Object));
        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;
        public static Object Load(string path, Type systemTypeInstance) => LoadFrom(Host.ResourcesPath, path, systemTypeInstance);
        /// <summary>
        /// Does nothing in this stub, while Unity frees the asset's loaded data.
        /// </summary>
        public static void UnloadAsset(Object assetToUnload) { }

        internal static Object LoadFrom(string root, string path, Type type)
        {
            if (string.IsNullOrEmpty(root) || string.IsNullOrEmpty(path)) return null;
            string basePath = Path.Combine(root, path.Replace('\\', '/'));
            string key = basePath + "|" + type.FullName;
            if (cache.TryGetValue(key, out var hit)) return hit;
            Object result = null;
            bool wantGo = type == typeof(Object) || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type);
            if (wantGo && File.Exists(basePath + ".prefab"))
            {
                var go = Prefab.Build(basePath + ".prefab", Path.GetFileName(path));
                result = type == typeof(Object) || type == typeof(GameObject) ? go : (Object)go.GetComponent(type);
            }
            else if (type == typeof(Object) || typeof(TextAsset).IsAssignableFrom(type))
            {
                var file = textExt.Select(e => basePath + e).FirstOrDefault(File.Exists) ?? (File.Exists(basePath) ? basePath : null);
                if (file != null) result = new TextAsset(File.ReadAllBytes(file), Path.GetFileNameWithoutExtension(file));
            }
            return cache[key] = result;
        }
    }

    public partial class AssetBundle : Object
    {
        string folder;
        public static AssetBundle LoadFromFile(string path) => LoadFromFile(path, 0, 0);
        /// <summary>
        /// The crc and offset are ignored here, while Unity checks the crc and reads the archive
        /// from that offset. The path here names a folder, not an archive file.
        /// </summary>
        public static AssetBundle LoadFromFile(string path, uint crc, ulong offset)
        {
            if (!Directory.Exists(path)) { Debug.LogError("Unable to open archive file: " + path); return null; }
            return new AssetBundle { folder = Path.GetFullPath(path), name = Path.GetFileName(path) };
        }
        string[] Files => Directory.GetFiles(folder, "*", SearchOption.AllDirectories);
        string Rel(string f) => f.Substring(folder.Length + 1).Replace('\\', '/');
        string Strip(string f) => Path.ChangeExtension(Rel(f), null);
        public Object[] LoadAllAssets(Type type) => Files.Select(f => Resources.LoadFrom(folder, Strip(f), type)).Where(o => o != null).Distinct().ToArray();
        /// <summary>
        /// Does nothing in this stub, while Unity unloads the bundle and, when the flag is true,
        /// also the objects loaded from it.
        /// </summary>
        public void Unload(bool unloadAllLoadedObjects) { }
    }

    static class Prefab
    {
        internal static GameObject Build(string file, string name)
        {
            var json = (Dictionary<string, object>)Json.Parse(File.ReadAllText(file, Encoding.UTF8));
            bool was = Runtime.building;
            Runtime.building = true;
            try
            {
                var go = new GameObject(name);
                if (json.TryGetValue("components", out var comps))
                    foreach (string c in (List<object>)comps)
                        go.AddComponent(FindType(c) ?? throw new Exception($"{file}: component type '{c}' not found"));
                if (json.TryGetValue("fields", out var fields))
                    foreach (var kv in (Dictionary<string, object>)fields) SetField(go, kv.Key, kv.Value, file);
                Fill(go, new HashSet<Type>());
                if (json.TryGetValue("active", out var active) && active is bool on) go.SetActive(on);
                return go;
            }
            finally { Runtime.building = was; }
        }

        internal static Type FindType(string name)
        {
            foreach (var a in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type[] types;
                try { types = a.GetTypes(); } catch (ReflectionTypeLoadException e) { types = e.Types.Where(t => t != null).ToArray(); }
                var t = types.FirstOrDefault(x => x.FullName == name) ?? types.FirstOrDefault(x => x.Name == name && typeof(Component).IsAssignableFrom(x));
                if (t != null) return t;
            }
            return null;
        }

        static IEnumerable<FieldInfo> Fields(Type type)
        {
            for (var t = type; t != null && t != typeof(Component); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (t.Assembly == typeof(Object).Assembly ? f.IsDefined(typeof(WireAttribute), false) : (f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && !f.IsInitOnly && !f.IsNotSerialized)
                        yield return f;
        }

        static void SetField(GameObject go, string fieldName, object value, string file)
        {
            foreach (var c in go.components)
            {
                var f = c.GetType().GetField(fieldName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                if (f == null) continue;
                if (value is Dictionary<string, object> spec) { f.SetValue(c, Child(go, f, spec, file)); return; }
                f.SetValue(c, Convert(value, f.FieldType, file, go.transform));
                return;
            }
            throw new Exception($"{file}: no component has a field '{fieldName}'");
        }

        // An object as a field's value describes the child made for that field: {"components": [...], "fields": {...}}.
        static object Child(GameObject go, FieldInfo f, Dictionary<string, object> spec, string file)
        {
            var child = new GameObject(f.Name.StartsWith("m_") ? char.ToLowerInvariant(f.Name[2]) + f.Name.Substring(3) : f.Name);
            child.transform.SetParent(go.transform, false);
            object value = f.FieldType == typeof(GameObject) ? child : typeof(Transform).IsAssignableFrom(f.FieldType) ? (object)child.transform : child.AddComponent(f.FieldType);
            if (spec.TryGetValue("components", out var comps))
                foreach (string c in (List<object>)comps) child.AddComponent(FindType(c) ?? throw new Exception($"{file}: component type '{c}' not found"));
            if (spec.TryGetValue("fields", out var fields))
                foreach (var kv in (Dictionary<string, object>)fields) SetField(child, kv.Key, kv.Value, file);
            Fill(child, new HashSet<Type>());
            if (spec.TryGetValue("active", out var active) && active is bool on) child.SetActive(on);
            return value;
        }

        // List/array items naming prefabs are instances made under the object (as in Unity); a single field keeps the asset.
        static object Convert(object v, Type t, string file, Transform owner, bool item = false)
        {
            if (v == null) return null;
            if (v is List<object> list)
            {
                var e = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
                var items = list.Select(x => Convert(x, e, file, owner, true)).ToList();
                if (t.IsArray) { var a = Array.CreateInstance(e, items.Count); for (int i = 0; i < items.Count; i++) a.SetValue(items[i], i); return a; }
                var l = (IList)Activator.CreateInstance(t);
                foreach (var x in items) l.Add(x);
                return l;
            }
            if (typeof(Object).IsAssignableFrom(t) && v is string path)
            {
                var o = Resources.Load(path, t == typeof(GameObject) ? typeof(GameObject) : t);
                if (o == null && (t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t))) throw new Exception($"{file}: prefab '{path}' not found or lacks {t.Name}");
                if (o == null || !item || !(o is GameObject || o is Component)) return o;
                var copy = Runtime.Clone(o, owner, false);
                ((copy as GameObject) ?? ((Component)copy).gameObject).name = Path.GetFileName(path);
                return copy;
            }
            if (t.IsEnum) return Enum.Parse(t, v.ToString());
            return System.Convert.ChangeType(v, t, CultureInfo.InvariantCulture);
        }

        static void Fill(GameObject go, HashSet<Type> path)
        {
            foreach (var c in go.components.ToArray())
            {
                if (!path.Add(c.GetType())) continue;
                foreach (var f in Fields(c.GetType()))
                {
                    var t = f.FieldType;
                    var cur = f.GetValue(c);
                    if (cur == null && (t.IsArray || (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))))
                    {
                        f.SetValue(c, t.IsArray ? Array.CreateInstance(t.GetElementType(), 0) : Activator.CreateInstance(t));
                        continue;
                    }
                    if (cur == null && t == typeof(string)) { f.SetValue(c, ""); continue; }
                    if (cur != null || !(t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t)) || t.IsAbstract || t == typeof(Component)) continue;
                    if (typeof(Behaviour).IsAssignableFrom(t) && path.Contains(t)) continue;
                    var child = new GameObject(f.Name.StartsWith("m_") ? char.ToLowerInvariant(f.Name[2]) + f.Name.Substring(3) : f.Name);
                    child.transform.SetParent(go.transform, false);
                    if (t == typeof(GameObject)) { f.SetValue(c, child); continue; }
                    f.SetValue(c, typeof(Transform).IsAssignableFrom(t) ? child.transform : child.AddComponent(t));
                    // A selectable made in the editor carries its target graphic, an Image.
                    if (typeof(UI.Selectable).IsAssignableFrom(t) && t != typeof(UI.InputField) && child.GetComponent<UI.Image>() == null) child.AddComponent<UI.Image>();
                    Fill(child, path);
                }
                path.Remove(c.GetType());
            }
        }
    }

    static class Json
    {
        internal static object Parse(string s) { int i = 0; var v = Value(s, ref i); return v; }
        static void Ws(string s, ref int i) { while (i < s.Length && char.IsWhiteSpace(s[i])) i++; }
        static object Value(string s, ref int i)
        {
            Ws(s, ref i);
            if (i >= s.Length) throw new FormatException("unexpected end of JSON");
            char c = s[i];
            if (c == '{')
            {
                var d = new Dictionary<string, object>();
                i++; Ws(s, ref i);
                if (s[i] == '}') { i++; return d; }
                while (true)
                {
                    Ws(s, ref i);
                    var k = (string)Value(s, ref i);
                    Ws(s, ref i); i++;
                    d[k] = Value(s, ref i);
                    Ws(s, ref i);
                    if (s[i++] == '}') return d;
                }
            }
            if (c == '[')
            {
                var l = new List<object>();
                i++; Ws(s, ref i);
                if (s[i] == ']') { i++; return l; }
                while (true)
                {
                    l.Add(Value(s, ref i));
                    Ws(s, ref i);
                    if (s[i++] == ']') return l;
                }
            }
            if (c == '"')
            {
                var sb = new StringBuilder();
                for (i++; s[i] != '"'; i++)
                {
                    if (s[i] != '\\') { sb.Append(s[i]); continue; }
                    char e = s[++i];
                    if (e == 'u') { sb.Append((char)int.Parse(s.Substring(i + 1, 4), NumberStyles.HexNumber)); i += 4; }
                    else sb.Append(e == 'n' ? '\n' : e == 't' ? '\t' : e == 'r' ? '\r' : e == 'b' ? '\b' : e == 'f' ? '\f' : e);
                }
                i++;
                return sb.ToString();
            }
            int start = i;
            while (i < s.Length && ",]} \t\r\n".IndexOf(s[i]) < 0) i++;
            var word = s.Substring(start, i - start);
            if (word == "true") return true;
            if (word == "false") return false;
            if (word == "null") return null;
            return double.Parse(word, CultureInfo.InvariantCulture);
        }
    }
}
