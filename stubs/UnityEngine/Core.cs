// Stand-in for Unity's core services: Time, Input, Screen, Application, Debug, PlayerPrefs (kept in a
// file), Resources (read from the Resources folder beside the build), TextAsset, Sprite, JsonUtility,
// the attributes the scripts use, and scene loading (SceneManager, AsyncOperation, WaitForEndOfFrame).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    public static class Time
    {
        public const float FrameTime = 1f / 60;

        public static float timeScale { get; set; } = 1;
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static float unscaledTime { get; internal set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static int frameCount { get; internal set; }
    }

    public enum KeyCode
    {
        None = 0, A = 97,
    }

    public static class Input
    {
        internal static KeyCode pending, current;

        /// <summary>True during the frame after the host passed the key.</summary>
        public static bool GetKeyDown(KeyCode key) => key != KeyCode.None && current == key;
    }

    public static class Screen
    {
        public static int width => 720;
        public static int height => 1280;
    }

    public static class Application
    {
        public static bool isEditor => false;

        public static void OpenURL(string url) => Console.WriteLine("[open url] " + url);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogFormat(string format, params object[] args) => Console.WriteLine(format, args);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
    }

    /// <summary>Integer preferences, written to the file the host names at every change; memory only without one.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, int> values = new Dictionary<string, int>();
        static string file;

        internal static void Open(string path)
        {
            file = path;
            values = path != null && File.Exists(path)
                ? JsonSerializer.Deserialize<Dictionary<string, int>>(File.ReadAllText(path))
                : new Dictionary<string, int>();
        }

        public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out int v) ? v : defaultValue;
        public static bool HasKey(string key) => values.ContainsKey(key);

        public static void SetInt(string key, int value)
        {
            values[key] = value;
            Save();
        }

        public static void Save()
        {
            if (file == null) return;
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(file)));
            File.WriteAllText(file, JsonSerializer.Serialize(values));
        }
    }

    public class TextAsset : Object
    {
        public string text { get; }

        public TextAsset(string text) { this.text = text; }
    }

    public class Sprite : Object
    {
        public Bounds bounds { get; }

        /// <summary>A sprite of the given size in world units (the host's way to make one; images load through Resources).</summary>
        public Sprite(string name, Vector2 size)
        {
            this.name = name;
            bounds = new Bounds(Vector3.zero, size);
        }
    }

    /// <summary>Loads what sits under the Resources folder beside the build, by its path without extension.</summary>
    public static class Resources
    {
        static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();
        static readonly string[] images = { ".png", ".jpg" };

        public static Object Load(string path) => Load(path, typeof(Object));
        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;

        public static Object Load(string path, Type type)
        {
            if (loaded.TryGetValue(path, out Object cached)) return type.IsInstanceOfType(cached) ? cached : null;
            string dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path) ?? "");
            string file = Directory.Exists(dir)
                ? Directory.GetFiles(dir).FirstOrDefault(f => Path.GetFileNameWithoutExtension(f) == Path.GetFileName(path))
                : null;
            if (file == null) return null;
            Object asset = images.Contains(Path.GetExtension(file).ToLowerInvariant())
                ? new Sprite(path, new Vector2(0.01f, 0.01f))
                : new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
            loaded[path] = asset;
            return type.IsInstanceOfType(asset) ? asset : null;
        }
    }

    /// <summary>Reads and writes the public fields of an object, handed on to System.Text.Json.</summary>
    public static class JsonUtility
    {
        static JsonSerializerOptions Options(bool pretty) => new JsonSerializerOptions { IncludeFields = true, WriteIndented = pretty };

        public static string ToJson(object obj) => ToJson(obj, false);
        public static string ToJson(object obj, bool prettyPrint) => JsonSerializer.Serialize(obj, obj.GetType(), Options(prettyPrint));
        public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, Options(false));
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public class TooltipAttribute : Attribute
    {
        public TooltipAttribute(string tooltip) { }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        public RequireComponent(Type type) { }
    }

    public class YieldInstruction { }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public class AsyncOperation : YieldInstruction
    {
        internal string sceneName;

        public float progress { get; internal set; }
        public bool allowSceneActivation { get; set; } = true;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>Loads the named scene over some frames; it replaces the current one once activation is allowed.</summary>
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            if (!Player.scenes.ContainsKey(sceneName)) throw new ArgumentException("Scene '" + sceneName + "' is not in the build");
            var op = new AsyncOperation { sceneName = sceneName };
            Player.loads.Add(op);
            return op;
        }
    }
}
