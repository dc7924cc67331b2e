// Stand-in for Unity's assets and services: Resources (text files copied beside the build as Resources/...,
// prefabs registered by the host, blank placeholders for the missing art), TextAsset, Sprite, AudioClip, Texture,
// Material, PlayerPrefs (kept in a file under Application.persistentDataPath), JsonUtility (handed on to
// System.Text.Json), Application, Debug, Time, Screen, Input.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using System.Text.Json.Serialization.Metadata;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        public string text { get; internal set; }
        public override string ToString() { return text; }
    }
    public class Sprite : Object
    {
        /// <summary>
        /// texture is always null and rect is fixed at 100 by 100, whatever the sprite; in Unity
        /// both come from the sprite's real image.
        /// </summary>
        public Texture2D texture => null;
        public Rect rect => new Rect(0, 0, 100, 100);
    }
    public class AudioClip : Object
    {
        /// <summary>
        /// Every clip reports one second, unlike Unity, where length is the clip's real duration.
        /// </summary>
        public float length => 1f;
    }
    public class Texture : Object
    {
        /// <summary>
        /// Every texture reports 100 by 100, unlike Unity, where these are the texture's pixel
        /// size.
        /// </summary>
        public int width => 100;
        public int height => 100;
    }
    public class Texture2D : Texture { }
    public class Material : Object
    {
        readonly Dictionary<string, object> values = new Dictionary<string, object>();
        /// <summary>
        /// When no texture is set under that name, this returns a new blank Texture named after the
        /// property, where Unity returns null.
        /// </summary>
        public Texture GetTexture(string name) { return values.TryGetValue(name, out var v) ? v as Texture : new Texture { name = name }; }
        public void SetTexture(string name, Texture value) { values[name] = value; }
        public void SetColor(string name, Color value) { values[name] = value; }
        public void SetFloat(string name, float value) { values[name] = value; }
        public Color color { get { return values.TryGetValue("_Color", out var v) ? (Color)v : Color.white; } set { values["_Color"] = value; } }
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();
        static string Root => Path.Combine(AppContext.BaseDirectory, "Resources");

        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
        public static Object Load(string path, Type systemTypeInstance)
        {
            if (systemTypeInstance.IsAssignableFrom(typeof(GameObject)))
            {
                var prefab = Engine.Prefab(path);
                if (prefab != null || systemTypeInstance == typeof(GameObject)) return prefab;
            }
            string file = FindFile(path);
            if (systemTypeInstance.IsAssignableFrom(typeof(TextAsset)) && file != null && !file.EndsWith(".wav"))
                return Cached(path, () => new TextAsset { name = Path.GetFileNameWithoutExtension(file), text = File.ReadAllText(file) });
            if (systemTypeInstance == typeof(TextAsset)) return null;
            // 美术资源缺失：按类型给出以路径命名的空白占位
            var type = systemTypeInstance;
            if (type == typeof(Object)) type = path.EndsWith("_Material") ? typeof(Material) : typeof(Sprite);
            if (type.IsAbstract) return null;
            // A missing asset gives a cached blank object named after the path, where Unity's
            // Resources.Load returns null.
            return Cached(type.Name + ":" + path, () => { var o = (Object)Activator.CreateInstance(type, true); o.name = Path.GetFileName(path); return o; });
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            var list = new List<T>();
            string dir = Path.Combine(Root, path);
            if (Directory.Exists(dir))
            {
                var files = Directory.GetFiles(dir);
                Array.Sort(files, StringComparer.Ordinal);
                foreach (var f in files)
                {
                    var o = Load(path + "/" + Path.GetFileNameWithoutExtension(f), typeof(T));
                    if (o is T t) list.Add(t);
                }
            }
            return list.ToArray();
        }

        static string FindFile(string path)
        {
            string dir = Path.Combine(Root, Path.GetDirectoryName(path) ?? "");
            if (!Directory.Exists(dir)) return null;
            foreach (var f in Directory.GetFiles(dir))
                if (Path.GetFileNameWithoutExtension(f) == Path.GetFileName(path)) return f;
            return null;
        }

        static Object Cached(string key, Func<Object> make)
        {
            if (!loaded.TryGetValue(key, out var o) || !o) loaded[key] = o = make();
            return o;
        }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, JsonElement> values;
        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

        internal static void Reload() { values = null; }
        static Dictionary<string, JsonElement> Values
        {
            get
            {
                if (values == null)
                    values = File.Exists(FilePath)
                        ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(FilePath))
                        : new Dictionary<string, JsonElement>();
                return values;
            }
        }
        static void Set(string key, object value)
        {
            Values[key] = JsonSerializer.SerializeToElement(value);
            // Every Set call writes the whole file at once, where Unity keeps changes in memory
            // until Save or quit.
            Save();
        }

        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static void SetString(string key, string value) { Set(key, value); }
        /// <summary>
        /// A key stored as another type makes the JsonElement getters throw, where Unity returns
        /// defaultValue.
        /// </summary>
        public static string GetString(string key, string defaultValue = "") { return Values.TryGetValue(key, out var v) ? v.GetString() : defaultValue; }
        public static void SetInt(string key, int value) { Set(key, value); }
        public static int GetInt(string key, int defaultValue = 0) { return Values.TryGetValue(key, out var v) ? v.GetInt32() : defaultValue; }
        public static void SetFloat(string key, float value) { Set(key, value); }
        public static float GetFloat(string key, float defaultValue = 0f) { return Values.TryGetValue(key, out var v) ? v.GetSingle() : defaultValue; }
        public static void DeleteKey(string key) { if (Values.Remove(key)) Save(); }
        public static void DeleteAll() { Values.Clear(); Save(); }
        public static void Save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(FilePath, JsonSerializer.Serialize(Values));
        }
    }

    public static class JsonUtility
    {
        // 与 Unity 一样只读写字段：公有字段和 [SerializeField]，跳过属性和 [NonSerialized]
        static readonly JsonSerializerOptions options = new JsonSerializerOptions
        {
            IncludeFields = true,
            TypeInfoResolver = new DefaultJsonTypeInfoResolver
            {
                Modifiers =
                {
                    info =>
                    {
                        if (info.Kind != JsonTypeInfoKind.Object) return;
                        for (int i = info.Properties.Count - 1; i >= 0; i--)
                        {
                            var member = info.Properties[i].AttributeProvider as System.Reflection.FieldInfo;
                            if (member == null || member.IsNotSerialized) info.Properties.RemoveAt(i);
                        }
                    }
                }
            }
        };

        /// <summary>
        /// The default resolver lists only public members, so private fields marked
        /// [SerializeField] are not read or written, unlike Unity's JsonUtility.
        /// </summary>
        public static string ToJson(object obj) { return JsonSerializer.Serialize(obj, obj.GetType(), options); }
        public static T FromJson<T>(string json) { return (T)FromJson(json, typeof(T)); }
        public static object FromJson(string json, Type type) { return JsonSerializer.Deserialize(json, type, options); }
    }

    public static class Application
    {
        public static int targetFrameRate = -1;
        public static string persistentDataPath =>
            Environment.GetEnvironmentVariable("GAME_PERSISTENT_DATA_PATH")
            ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "MonkeyDig");
    }

    public class Logger
    {
        public bool logEnabled = true;
    }

    public static class Debug
    {
        public static readonly Logger unityLogger = new Logger();
        public static void Log(object message)
        {
            if (unityLogger.logEnabled) Engine.Record(message?.ToString() ?? "Null");
        }
        public static void LogWarning(object message) { Log(message); }
        /// <summary>
        /// Errors are recorded even with logEnabled off, unlike Unity, where turning the logger off
        /// silences all messages.
        /// </summary>
        public static void LogError(object message) { Engine.Record("Error: " + message); }
        public static void DrawRay(Vector3 start, Vector3 dir) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
        public static void DrawLine(Vector3 start, Vector3 end) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
    }

    public static class Time
    {
        public static float timeScale = 1f;
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float time { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float realtimeSinceStartup => unscaledTime;
        public static float fixedDeltaTime = 0.02f;
        public static int frameCount { get; private set; }

        internal static void Reset()
        {
            timeScale = 1f; deltaTime = unscaledDeltaTime = time = unscaledTime = 0f; frameCount = 0; fixedDeltaTime = 0.02f;
        }
        internal static void BeginFrame(float dt)
        {
            frameCount++;
            unscaledDeltaTime = dt;
            unscaledTime += dt;
            deltaTime = dt * timeScale;
            time += deltaTime;
        }
    }

    public static class Screen
    {
        /// <summary>
        /// Screen size is fixed at 1080 by 1920 unless code assigns it; in Unity it is the real
        /// display size.
        /// </summary>
        public static int width = 1080;
        public static int height = 1920;
    }

    public enum KeyCode
    {
        None, Space, Return, Escape, LeftArrow, RightArrow, UpArrow, DownArrow,
        A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9
    }

    public static class Input
    {
        public static bool GetKey(KeyCode key) { return Engine.keysHeld.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return Engine.keysDown.Contains(key); }
    }
}
