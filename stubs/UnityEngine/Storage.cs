// Stand-in for UnityEngine's PlayerPrefs, Resources, TextAsset and JsonUtility (the engine cannot be
// had here). PlayerPrefs persist to a JSON file; Resources reads the Resources/ folder next to the
// binaries; JsonUtility follows Unity's serialization rules over System.Text.Json.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>Kept as {"int":{..},"float":{..},"string":{..}} at FilePath, written on each change and Save.</summary>
    public static class PlayerPrefs
    {
        private static string sFilePath;
        private static string sLoadedFrom;
        private static Dictionary<string, object> sValues;

        /// <summary>Stand-in only: defaults to PlayerPrefs.json in Application.persistentDataPath.</summary>
        public static string FilePath
        {
            get { return sFilePath ?? Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); }
            set { sFilePath = value; }
        }

        private static Dictionary<string, object> Values
        {
            get
            {
                if (sValues == null || sLoadedFrom != FilePath)
                    Load();
                return sValues;
            }
        }

        internal static void Invalidate() { sValues = null; }

        private static void Load()
        {
            sLoadedFrom = FilePath;
            sValues = new Dictionary<string, object>();
            if (!File.Exists(sLoadedFrom))
                return;
            using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(sLoadedFrom)))
            {
                foreach (JsonProperty section in doc.RootElement.EnumerateObject())
                {
                    foreach (JsonProperty p in section.Value.EnumerateObject())
                    {
                        if (section.Name == "int")
                            sValues[p.Name] = p.Value.GetInt32();
                        else if (section.Name == "float")
                            sValues[p.Name] = p.Value.GetSingle();
                        else if (section.Name == "string")
                            sValues[p.Name] = p.Value.GetString();
                    }
                }
            }
        }

        private static void Write()
        {
            string path = FilePath;
            Dictionary<string, object> values = Values;
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path)));
            using (FileStream stream = File.Create(path))
            using (Utf8JsonWriter w = new Utf8JsonWriter(stream, new JsonWriterOptions { Indented = true }))
            {
                w.WriteStartObject();
                w.WriteStartObject("int");
                foreach (var p in values.Where(p => p.Value is int))
                    w.WriteNumber(p.Key, (int)p.Value);
                w.WriteEndObject();
                w.WriteStartObject("float");
                foreach (var p in values.Where(p => p.Value is float))
                    w.WriteNumber(p.Key, (float)p.Value);
                w.WriteEndObject();
                w.WriteStartObject("string");
                foreach (var p in values.Where(p => p.Value is string))
                    w.WriteString(p.Key, (string)p.Value);
                w.WriteEndObject();
                w.WriteEndObject();
            }
        }

        private static void Set(string key, object value)
        {
            Values[key] = value;
            Write();
        }

        public static int GetInt(string key, int defaultValue = 0) { return Values.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
        public static string GetString(string key, string defaultValue = "") { return Values.TryGetValue(key, out object v) && v is string s ? s : defaultValue; }
        public static void SetInt(string key, int value) { Set(key, value); }
        public static void SetString(string key, string value) { Set(key, value ?? ""); }
        public static bool HasKey(string key) { return Values.ContainsKey(key); }

        public static void DeleteAll()
        {
            Values.Clear();
            Write();
        }

        public static void Save() { Write(); }
    }

    public class TextAsset : Object
    {
        private readonly string mText;

        internal TextAsset(byte[] bytes)
        {
            mText = Encoding.UTF8.GetString(bytes);
        }

        public string text { get { return mText; } }
        public override string ToString() { return mText; }
    }

    /// <summary>
    /// Reads Resources/ next to the binaries. A .json/.txt/.bytes file gives a TextAsset, or a
    /// ScriptableObject filled from its JSON: of the asked type, of the type named by a "$type" member,
    /// or (Load without a type) of the one ScriptableObject class whose fields hold all the JSON's
    /// members. A GameObject is the prefab registered under that name (EngineHost.NewPrefab), else
    /// null as for any missing resource; other assets (Sprite, AudioClip, Material...) are blank
    /// placeholders named after the path. The same path gives the same object.
    /// </summary>
    public static class Resources
    {
        private static readonly Dictionary<string, Object> sCache = new Dictionary<string, Object>();
        private static readonly JsonDocumentOptions sOptions = new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip };
        private static List<Type> sAssetTypes;

        public static Object Load(string path) { return Load(path, typeof(Object)); }

        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

        public static Object Load(string path, Type systemTypeInstance)
        {
            Type type = systemTypeInstance;
            if (type == typeof(GameObject))
                return FindPrefab(path);
            string file = FindFile(path);
            if (type == typeof(Object) || typeof(ScriptableObject).IsAssignableFrom(type))
            {
                if (file != null && file.EndsWith(".json"))
                {
                    if (sCache.TryGetValue("asset:" + path, out Object cached) && type.IsInstanceOfType(cached))
                        return cached;
                    using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(file), sOptions))
                    {
                        Type assetType = AssetType(doc.RootElement, type);
                        if (assetType != null)
                        {
                            ScriptableObject asset = NewAsset(assetType, doc.RootElement, LastSegment(path));
                            sCache["asset:" + path] = asset;
                            return asset;
                        }
                    }
                }
                if (type != typeof(Object))
                    return null;
                return file != null ? LoadText(path, file) : FindPrefab(path);
            }
            if (type == typeof(TextAsset))
                return file != null ? LoadText(path, file) : null;
            // In Unity, a Component type loads the prefab at that path and gives that component of
            // its root object; this stub gives null for every Component type.
            if (typeof(Component).IsAssignableFrom(type))
                return null;
            // A blank instance is made and cached even when no file lies at the path, whereas
            // Unity gives null for a missing asset.
            return Cached(type, path, () => (Object)Activator.CreateInstance(type, true));
        }

        private static string Root { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }

        private static string LastSegment(string path) { return path.Substring(path.LastIndexOf('/') + 1); }

        private static string FindFile(string path)
        {
            foreach (string extension in new[] { ".json", ".txt", ".bytes" })
            {
                string file = Path.Combine(Root, path + extension);
                if (File.Exists(file))
                    return file;
            }
            return null;
        }

        private static GameObject FindPrefab(string path)
        {
            GameObject prefab;
            // Besides the full path, a prefab registered under only the path's last segment is
            // also found, so "Enemies/Orc" can match a prefab registered as "Orc"; Unity matches
            // only the whole path under a Resources folder.
            if (EngineHost.sPrefabs.TryGetValue(path, out prefab) || EngineHost.sPrefabs.TryGetValue(LastSegment(path), out prefab))
                return prefab;
            return null;
        }

        private static Object Cached(Type type, string path, Func<Object> create)
        {
            string key = type.FullName + ":" + path;
            if (!sCache.TryGetValue(key, out Object asset))
            {
                asset = create();
                asset.name = LastSegment(path);
                sCache[key] = asset;
            }
            return asset;
        }

        private static Object LoadText(string path, string file)
        {
            return Cached(typeof(TextAsset), path, () => new TextAsset(File.ReadAllBytes(file)));
        }

        internal static ScriptableObject NewAsset(Type type, JsonElement json, string name)
        {
            ScriptableObject asset = (ScriptableObject)Activator.CreateInstance(type, true);
            asset.name = name;
            JsonUtility.Fill(asset, json, 0);
            EngineHost.AwakeAsset(asset);
            return asset;
        }

        internal static Type AssetType(JsonElement json, Type requested)
        {
            if (json.ValueKind != JsonValueKind.Object)
                return null;
            if (json.TryGetProperty("$type", out JsonElement named) && named.ValueKind == JsonValueKind.String)
                return AssetTypes().FirstOrDefault(t => t.FullName == named.GetString() || t.Name == named.GetString());
            if (!requested.IsAbstract && typeof(ScriptableObject).IsAssignableFrom(requested) && requested != typeof(ScriptableObject))
                return requested;
            string[] members = json.EnumerateObject().Select(p => p.Name).ToArray();
            if (members.Length == 0)
                return null;
            List<Type> matches = AssetTypes().Where(t => requested.IsAssignableFrom(t) &&
                members.All(m => JsonUtility.SerializedFields(t).Any(f => f.Name == m))).ToList();
            return matches.Count == 1 ? matches[0] : null;
        }

        private static List<Type> AssetTypes()
        {
            if (sAssetTypes != null)
                return sAssetTypes;
            sAssetTypes = new List<Type>();
            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type[] types;
                try
                {
                    types = assembly.GetTypes();
                }
                catch (ReflectionTypeLoadException e)
                {
                    types = e.Types.Where(t => t != null).ToArray();
                }
                sAssetTypes.AddRange(types.Where(t => typeof(ScriptableObject).IsAssignableFrom(t) && !t.IsAbstract && !t.ContainsGenericParameters));
            }
            return sAssetTypes;
        }
    }

    /// <summary>
    /// Public fields and [SerializeField] private ones of serializable types: nested [Serializable] classes and structs, arrays
    /// and List&lt;T&gt;; enums as numbers or names. Object references are resource paths (strings). As
    /// Unity's serializer does, missing arrays, lists and [Serializable] class fields come out empty,
    /// never null.
    /// </summary>
    public static class JsonUtility
    {
        private static readonly JsonDocumentOptions sOptions = new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip };

        public static T FromJson<T>(string json) { return (T)FromJson(json, typeof(T)); }

        public static object FromJson(string json, Type type)
        {
            if (typeof(Object).IsAssignableFrom(type))
                throw new ArgumentException("Cannot deserialize JSON to new instances of type '" + type.Name + ".'");
            if (string.IsNullOrEmpty(json))
                return type.IsValueType ? Activator.CreateInstance(type) : null;
            using (JsonDocument doc = JsonDocument.Parse(json, sOptions))
            {
                object result = NewInstance(type);
                Fill(result, doc.RootElement, 0);
                return result;
            }
        }

        // [Serializable] and [NonSerialized] are metadata flags, read through the (obsolete-marked) flag APIs.
#pragma warning disable SYSLIB0050
        internal static bool IsNonSerialized(FieldInfo f) { return f.IsNotSerialized; }

        internal static bool IsSerializableType(Type type) { return (type.Attributes & TypeAttributes.Serializable) != 0; }
#pragma warning restore SYSLIB0050

        /// <summary>Unity's rule: public or [SerializeField], not static, readonly or [NonSerialized], of a serializable type.</summary>
        internal static bool IsSerialized(FieldInfo f)
        {
            return !f.IsStatic && !IsNonSerialized(f) && !f.IsInitOnly && IsSerializableFieldType(f.FieldType) &&
                (f.IsPublic || f.IsDefined(typeof(SerializeField), false));
        }

        private static bool IsSerializableFieldType(Type type)
        {
            if (type.IsArray)
                type = type.GetElementType();
            else if (IsList(type))
                type = type.GetGenericArguments()[0];
            // Framework types flagged [Serializable], such as Dictionary or a List held inside a
            // List, pass this check, so such fields are taken up here (a nested list is read
            // element by element), while Unity's serializer skips dictionaries and nested
            // collections.
            return type.IsPrimitive || type.IsEnum || type == typeof(string) || typeof(Object).IsAssignableFrom(type) ||
                (IsSerializableType(type) && !typeof(Delegate).IsAssignableFrom(type));
        }

        internal static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type t = type; t != null && t != typeof(Object) && t != typeof(object) && t != typeof(ValueType); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(flags))
                {
                    if (IsSerialized(f))
                        yield return f;
                }
            }
        }

        internal static object NewInstance(Type type)
        {
            if (type.IsValueType || type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
                return Activator.CreateInstance(type, true);
            return RuntimeHelpers.GetUninitializedObject(type);
        }

        private static bool IsList(Type type) { return type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>); }

        internal static void Fill(object target, JsonElement json, int depth)
        {
            foreach (FieldInfo f in SerializedFields(target.GetType()))
            {
                if (json.ValueKind == JsonValueKind.Object && json.TryGetProperty(f.Name, out JsonElement value))
                    f.SetValue(target, ReadValue(value, f.FieldType, depth + 1));
                if (f.GetValue(target) == null && depth < 8)
                    f.SetValue(target, EmptyValue(f.FieldType, depth + 1));
            }
        }

        private static object EmptyValue(Type type, int depth)
        {
            if (type.IsArray)
                return Array.CreateInstance(type.GetElementType(), 0);
            if (IsList(type))
                return Activator.CreateInstance(type);
            if (type.IsClass && !type.IsAbstract && type != typeof(string) && !typeof(Object).IsAssignableFrom(type) &&
                IsSerializableType(type))
            {
                object empty = NewInstance(type);
                Fill(empty, default(JsonElement), depth);
                return empty;
            }
            return null;
        }

        private static object ReadValue(JsonElement v, Type type, int depth)
        {
            if (v.ValueKind == JsonValueKind.Null || v.ValueKind == JsonValueKind.Undefined)
                return type.IsValueType ? Activator.CreateInstance(type) : null;
            if (type == typeof(string))
                return v.ValueKind == JsonValueKind.String ? v.GetString() : v.GetRawText();
            if (type == typeof(bool))
                return v.ValueKind == JsonValueKind.True || (v.ValueKind == JsonValueKind.Number && v.GetDouble() != 0);
            if (type.IsEnum)
                return v.ValueKind == JsonValueKind.String ? Enum.Parse(type, v.GetString(), true) : Enum.ToObject(type, v.GetInt64());
            if (type.IsPrimitive || type == typeof(decimal))
            {
                double d = v.ValueKind == JsonValueKind.String ? double.Parse(v.GetString(), CultureInfo.InvariantCulture) : v.GetDouble();
                return Convert.ChangeType(d, type, CultureInfo.InvariantCulture);
            }
            if (type.IsArray || IsList(type))
            {
                Type elementType = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
                List<object> items = new List<object>();
                if (v.ValueKind == JsonValueKind.Array)
                {
                    foreach (JsonElement item in v.EnumerateArray())
                        items.Add(ReadValue(item, elementType, depth + 1));
                }
                if (type.IsArray)
                {
                    Array array = Array.CreateInstance(elementType, items.Count);
                    for (int i = 0; i < items.Count; i++)
                        array.SetValue(items[i], i);
                    return array;
                }
                IList list = (IList)Activator.CreateInstance(type);
                foreach (object item in items)
                    list.Add(item);
                return list;
            }
            if (typeof(Object).IsAssignableFrom(type))
            {
                if (v.ValueKind == JsonValueKind.String)
                    return string.IsNullOrEmpty(v.GetString()) ? null : Resources.Load(v.GetString(), type);
                if (v.ValueKind == JsonValueKind.Object && typeof(ScriptableObject).IsAssignableFrom(type))
                {
                    Type assetType = Resources.AssetType(v, type);
                    return assetType != null ? Resources.NewAsset(assetType, v, "") : null;
                }
                return null;
            }
            if (v.ValueKind != JsonValueKind.Object)
                return type.IsValueType ? Activator.CreateInstance(type) : null;
            object result = NewInstance(type);
            Fill(result, v, depth);
            return result;
        }
    }
}
