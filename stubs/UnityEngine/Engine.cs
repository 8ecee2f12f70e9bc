// Stand-in for the Unity engine: input, camera, assets, saved preferences, 2D physics parts,
// renderers and audio, each keeping the state that the game sets; nothing is drawn, heard or simulated.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    public enum KeyCode { None, Space, A, D, S, W }

    /// <summary>The host sets keys, pointer and tilt between frames; a key is down or up on the frame it changes.</summary>
    public static class Input
    {
        internal static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), previous = new HashSet<KeyCode>();
        public static Vector3 mousePosition { get; set; }
        public static Vector3 acceleration { get; set; }
        public static void SetKey(KeyCode key, bool down) { if (down) held.Add(key); else held.Remove(key); }
        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => held.Contains(key) && !previous.Contains(key);
        public static bool GetKeyUp(KeyCode key) => !held.Contains(key) && previous.Contains(key);
    }

    public class Camera : Behaviour
    {
        public static Camera main { get; } = new Camera();
        /// <summary>One screen unit is one world unit.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 position) => position;
    }

    public static class Resources
    {
        internal static readonly Dictionary<string, Func<GameObject>> prefabs = new Dictionary<string, Func<GameObject>>();
        static readonly Dictionary<(Type, string), Object> assets = new Dictionary<(Type, string), Object>();

        /// <summary>Art and sound are missing: a sprite, clip or texture is a blank placeholder named after its path.
        /// A ScriptableObject is read from Resources/PATH.json beside the program; a GameObject is a registered prefab.</summary>
        public static T Load<T>(string path) where T : Object
        {
            if (typeof(ScriptableObject).IsAssignableFrom(typeof(T)))
            {
                string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".json");
                return File.Exists(file) ? (T)JsonSerializer.Deserialize(File.ReadAllText(file), typeof(T), new JsonSerializerOptions { IncludeFields = true }) : null;
            }
            if (typeof(T) == typeof(GameObject))
                return prefabs.TryGetValue(path, out Func<GameObject> builder) ? (T)(Object)new GameObject(path, builder) : null;
            if (typeof(T) != typeof(Sprite) && typeof(T) != typeof(AudioClip) && typeof(T) != typeof(Texture2D)) return null;
            if (!assets.TryGetValue((typeof(T), path), out Object asset))
            {
                asset = (Object)Activator.CreateInstance(typeof(T));
                asset.name = path;
                assets[(typeof(T), path)] = asset;
            }
            return (T)asset;
        }
    }

    /// <summary>Kept in the JSON file that UNITY_PLAYERPREFS names (default playerprefs.json in the working folder), written at each Set.</summary>
    public static class PlayerPrefs
    {
        static string FilePath => Environment.GetEnvironmentVariable("UNITY_PLAYERPREFS") ?? "playerprefs.json";
        static Dictionary<string, string> Read() => File.Exists(FilePath) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath)) : new Dictionary<string, string>();
        static void Write(string key, string value)
        {
            Dictionary<string, string> prefs = Read();
            prefs[key] = value;
            File.WriteAllText(FilePath, JsonSerializer.Serialize(prefs));
        }
        public static bool HasKey(string key) => Read().ContainsKey(key);
        public static int GetInt(string key, int defaultValue = 0) => Read().TryGetValue(key, out string v) && int.TryParse(v, out int i) ? i : defaultValue;
        public static string GetString(string key, string defaultValue = "") => Read().TryGetValue(key, out string v) ? v : defaultValue;
        public static void SetInt(string key, int value) => Write(key, value.ToString());
        public static void SetString(string key, string value) => Write(key, value);
    }

    public static class Physics
    {
        public static Vector3 gravity => new Vector3(0, -9.81f, 0);
    }

    public enum RigidbodyType2D { Dynamic, Kinematic, Static }

    /// <summary>Not simulated: a force on a dynamic body becomes velocity over one fixed step, and the body stays where it is.</summary>
    public class Rigidbody2D : Component
    {
        public RigidbodyType2D bodyType;
        public float mass = 1;
        public Vector2 velocity;
        public void AddForce(Vector2 force)
        {
            if (bodyType == RigidbodyType2D.Dynamic) velocity += force * (Time.fixedDeltaTime / mass);
        }
    }

    public class Collider2D : Behaviour { public bool isTrigger; }
    public class BoxCollider2D : Collider2D { }
    public class CircleCollider2D : Collider2D { }
    public class PolygonCollider2D : Collider2D { }

    public class Sprite : Object { }
    public class Texture : Object { }
    public class Texture2D : Texture { }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }

    /// <summary>A placeholder clip lasts one second.</summary>
    public class AudioClip : Object
    {
        public float length = 1;
    }

    /// <summary>Keeps what it plays; playing prints the clip's name.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        public bool mute, loop;
        bool playing;
        double startedAt;
        public bool isPlaying => playing && (loop || clip == null || Time.now < startedAt + clip.length);
        public void Play()
        {
            playing = true;
            startedAt = Time.now;
            Console.WriteLine("[sound] " + clip?.name + " volume " + volume + (loop ? " loop" : "") + (mute ? " muted" : ""));
        }
        public void Stop() { playing = false; }
    }
}
