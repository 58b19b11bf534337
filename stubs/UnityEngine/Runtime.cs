// Stand-in for the Unity engine (UnityEngine, UnityEngine.SceneManagement): Time on the stand-in's own clock,
// SceneManager, Resources, PlayerPrefs (a plain text file), Debug, Application, Camera and the asset types.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        internal static bool inFixed;
        internal static float frameDelta, levelLoadTime;
        public static int frameCount { get; internal set; }
        public static float timeScale = 1;
        public static float fixedDeltaTime = 0.02f;
        public static float deltaTime => inFixed ? fixedDeltaTime : frameDelta;
        public static float time { get; internal set; }
        public static float realtimeSinceStartup { get; internal set; }
        public static float timeSinceLevelLoad => time - levelLoadTime;
    }

    public static class Debug
    {
        public static void Log(object message) => EngineHost.Log(message?.ToString());
        public static void LogError(object message) => EngineHost.Log("Error: " + message);
    }

    public static class Application
    {
        public static void Quit() => EngineHost.QuitRequested = true;
    }

    public class TextAsset : Object
    {
        public string text { get; }
        public TextAsset(string text) { this.text = text; }
    }

    /// <summary>Blank placeholder art: a name and a size in world units, nothing to draw.</summary>
    public class Sprite : Object
    {
        public Bounds bounds { get; }
        public Sprite(string name, float width = 1, float height = 1) { this.name = name; bounds = new Bounds(new Vector3(width, height, 0)); }
    }

    public struct Bounds
    {
        public Vector3 size;
        public Bounds(Vector3 size) { this.size = size; }
    }

    /// <summary>A placeholder clip: there is no sound device here.</summary>
    public class AudioClip : Object { }

    public static class Resources
    {
        static readonly Dictionary<string, Object> placeholders = new Dictionary<string, Object>();

        public static Object Load(string path) => Load<Object>(path);

        public static T Load<T>(string path) where T : Object
        {
            Type t = typeof(T);
            if (t == typeof(Object) || t == typeof(GameObject))
            {
                GameObject prefab = EngineHost.Prefab(path);
                if (prefab != null || t == typeof(GameObject)) return prefab as T;
            }
            if (t == typeof(Object) || t == typeof(TextAsset))
            {
                string dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
                string file = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
                return file == null ? null : new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) } as T;
            }
            // A Sprite or AudioClip path always yields a cached placeholder, even when nothing
            // exists at that path, where Unity returns null.
            if (!placeholders.TryGetValue(path, out Object o))
                placeholders[path] = o = t == typeof(Sprite) ? new Sprite(Path.GetFileName(path)) : (Object)new AudioClip { name = Path.GetFileName(path) };
            return o as T;
        }
    }

    /// <summary>
    /// Saved settings, kept as Unity keeps them per app, here in a plain text file: one "key<TAB>type<TAB>value" a
    /// line, type i (int), f (float) or s (string). FilePath null keeps them in memory only.
    /// </summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        static string filePath;

        public static string FilePath
        {
            get { return filePath; }
            set
            {
                filePath = value;
                values.Clear();
                if (value == null || !File.Exists(value)) return;
                foreach (string line in File.ReadAllLines(value))
                {
                    string[] p = line.Split('\t');
                    if (p.Length < 3) continue;
                    string v = string.Join("\t", p.Skip(2));
                    values[p[0]] = p[1] == "i" ? int.Parse(v, CultureInfo.InvariantCulture)
                        : p[1] == "f" ? float.Parse(v, CultureInfo.InvariantCulture) : (object)v;
                }
            }
        }

        static void Set(string key, object v)
        {
            values[key] = v;
            // Every SetInt, SetFloat, SetString and DeleteKey rewrites the whole file at once,
            // while Unity writes prefs only on PlayerPrefs.Save or when the application quits.
            Save();
        }

        static void Save()
        {
            if (filePath == null) return;
            File.WriteAllLines(filePath, values.Select(kv => kv.Key + "\t" + (kv.Value is int ? "i" : kv.Value is float ? "f" : "s") + "\t"
                + Convert.ToString(kv.Value, CultureInfo.InvariantCulture)));
        }

        public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0) => values.TryGetValue(key, out object v) && v is float f ? f : defaultValue;
        public static string GetString(string key, string defaultValue = "") => values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
        public static void SetInt(string key, int value) => Set(key, value);
        public static void SetFloat(string key, float value) => Set(key, value);
        public static void SetString(string key, string value) => Set(key, value);
        public static bool HasKey(string key) => values.ContainsKey(key);
        public static void DeleteKey(string key) { values.Remove(key); Save(); }
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
        public static Camera main => EngineHost.objects.Where(g => g.InScene && g.tag == "MainCamera")
            .Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string sceneName) => EngineHost.RequestScene(sceneName);
    }
}
