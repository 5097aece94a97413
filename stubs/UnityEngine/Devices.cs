// Stand-in for Unity (UnityEngine), not Unity: camera, rendering, sound, animation, screen, logs,
// saved preferences, device id and resources. Devices print one line on the console.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        /// <summary>
        /// Takes the first active object tagged MainCamera and then its Camera, so this gives null
        /// if that object has no Camera, and it ignores whether the Camera is enabled; Unity's
        /// Camera.main looks only at enabled Camera components.
        /// </summary>
        public static Camera main => PlayerLoop.AllObjects().FirstOrDefault(g => g.tag == "MainCamera" && g.activeInHierarchy)?.GetComponent<Camera>();
    }

    public class Material : Object
    {
        public Color color = Color.white;
        readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();
        public Vector2 GetTextureOffset(string name) => offsets.TryGetValue(name, out var v) ? v : Vector2.zero;
        public void SetTextureOffset(string name, Vector2 value) => offsets[name] = value;
    }

    public class Renderer : Component
    {
        /// <summary>
        /// A plain field, so objects copied by Instantiate share one Material, whereas Unity's
        /// renderer.material gives each renderer its own copy on first access.
        /// </summary>
        public Material material = new Material();
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float pitch = 1;
        float startedAt;
        /// <summary>
        /// Stays true until Stop, because a clip has no length here, and time ignores pitch; in
        /// Unity, playback ends with the clip.
        /// </summary>
        public bool isPlaying { get; private set; }
        public float time => isPlaying ? Time.time - startedAt : 0;

        public void Play()
        {
            (isPlaying, startedAt) = (true, Time.time);
            Console.WriteLine("[sound] " + clip?.name);
        }

        public void PlayOneShot(AudioClip oneShot) => Console.WriteLine("[sound] " + oneShot?.name);
        public void Stop() => isPlaying = false;
    }

    public class Animator : Behaviour
    {
        public void SetTrigger(string name) => Console.WriteLine($"[animator] {gameObject.name} {name}");
    }

    public enum TextureFormat { RGB24 }

    // No renderer here, so a texture stays blank.
    public class Texture2D : Object
    {
        public int width, height;
        public Texture2D(int width, int height, TextureFormat format, bool mipChain) { this.width = width; this.height = height; }
        public void ReadPixels(Rect source, int destX, int destY) { }
        public void Apply() { }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 800 by 1280 here, while Unity reports the real window size.
        /// </summary>
        public static int width => 800;
        public static int height => 1280;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine(message);
    }

    // Kept in memory for the life of the process.
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, int> values = new Dictionary<string, int>();
        public static int GetInt(string key) => values.TryGetValue(key, out var v) ? v : 0;
        public static void SetInt(string key, int value) => values[key] = value;
        public static bool HasKey(string key) => values.ContainsKey(key);
        public static void DeleteAll() => values.Clear();
    }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier =>
            Convert.ToHexString(SHA1.HashData(Encoding.UTF8.GetBytes(Environment.MachineName))).ToLowerInvariant();
    }

    // Reads Resources/<path>.json beside the program: "script" names the ScriptableObject class, the
    // other members are its public fields; a GameObject field holds the name of a blank prefab.
    public static class Resources
    {
        public static Object Load(string path)
        {
            var file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".json");
            if (!File.Exists(file)) return null;
            var json = JsonDocument.Parse(File.ReadAllText(file)).RootElement;
            var asset = ScriptableObject.CreateInstance(Type.GetType(json.GetProperty("script").GetString()));
            asset.name = path;
            Read(asset, json);
            return asset;
        }

        static void Read(object target, JsonElement json)
        {
            foreach (var member in json.EnumerateObject())
            {
                var field = target.GetType().GetField(member.Name);
                if (field != null) field.SetValue(target, Value(field.FieldType, member.Value));
            }
        }

        static object Value(Type type, JsonElement json)
        {
            if (type == typeof(GameObject)) return GameObject.CreatePrefab(json.GetString());
            var item = type.IsArray ? type.GetElementType() : type.IsGenericType ? type.GetGenericArguments()[0] : null;
            if (item != null)
            {
                var list = json.EnumerateArray().Select(e => Value(item, e)).ToList();
                var result = type.IsArray ? Array.CreateInstance(item, list.Count) : (IList)Activator.CreateInstance(type);
                for (int i = 0; i < list.Count; i++)
                    if (type.IsArray) result[i] = list[i]; else result.Add(list[i]);
                return result;
            }
            if (json.ValueKind != JsonValueKind.Object) return json.Deserialize(type);
            var value = Activator.CreateInstance(type);
            Read(value, json);
            return value;
        }
    }
}
