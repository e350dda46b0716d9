// Stand-in for the Unity engine's value types and static services: vectors, Time, Debug,
// Application, Screen, PlayerPrefs (kept in a file), WWW, AudioSource and RectTransformUtility.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text.Json;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.x - b.x, a.y - b.y);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 one => new Vector3(1, 1, 1);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static bool operator ==(Vector3 a, Vector3 b) => a.x == b.x && a.y == b.y && a.z == b.z;
        public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);
        public override bool Equals(object o) => o is Vector3 v && v == this;
        public override int GetHashCode() => (x, y, z).GetHashCode();
        public override string ToString() => $"({x:0.##}, {y:0.##}, {z:0.##})";
        internal static Vector3 Lerp(Vector3 a, Vector3 b, float t) => new Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t);
    }

    /// <summary>A rotation kept as its Euler angles: the UI here only turns about z.</summary>
    public struct Quaternion
    {
        public Vector3 eulerAngles;
        public static Quaternion Euler(Vector3 euler) => new Quaternion { eulerAngles = euler };
    }

    public struct Color32
    {
        public byte r, g, b, a;
        public Color32(byte r, byte g, byte b, byte a) { this.r = r; this.g = g; this.b = b; this.a = a; }
    }

    public static class Mathf
    {
        public static float Abs(float f) => Math.Abs(f);
        public static float Clamp01(float f) => Math.Clamp(f, 0f, 1f);
        public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp01(t);
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();
        /// <summary>An int from min up to, but not including, max.</summary>
        public static int Range(int min, int max) => random.Next(min, max);
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        /// <summary>0 stops scaled time: invokes, WaitForSeconds and scaled tweens wait.</summary>
        public static float timeScale { get; set; } = 1f;
        internal static float time;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);

        public static void LogError(object message)
        {
            Engine.Errors.Add(message.ToString());
            Console.Error.WriteLine(message);
        }
    }

    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        static string save;

        /// <summary>The save folder; set by the player and tests, made when set.</summary>
        public static string persistentDataPath
        {
            get => save;
            set { Directory.CreateDirectory(value); save = value; }
        }

        /// <summary>Where the game's packaged files lie: the build output.</summary>
        public static string dataPath { get; set; } = AppContext.BaseDirectory.TrimEnd('/');
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.NotReachable;
    }

    public static class Screen
    {
        public static int width { get; set; } = 1334;
        public static int height { get; set; } = 750;
    }

    /// <summary>Kept as JSON in PlayerPrefs.json under the save folder.</summary>
    public static class PlayerPrefs
    {
        static string File => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

        static Dictionary<string, string> Read() => System.IO.File.Exists(File)
            ? JsonSerializer.Deserialize<Dictionary<string, string>>(System.IO.File.ReadAllText(File))
            : new Dictionary<string, string>();

        public static string GetString(string key) => Read().TryGetValue(key, out string value) ? value : "";

        public static void SetString(string key, string value)
        {
            Dictionary<string, string> prefs = Read();
            prefs[key] = value;
            System.IO.File.WriteAllText(File, JsonSerializer.Serialize(prefs, new JsonSerializerOptions { Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping }));
        }
    }

    /// <summary>Reads a jar:file://A!/B or file:// URL as a local file, at once.</summary>
    public class WWW
    {
        public WWW(string url)
        {
            string path = url.StartsWith("jar:file://") ? url.Substring(11) : url.StartsWith("file://") ? url.Substring(7) : throw new NotSupportedException(url);
            int archive = path.IndexOf("!/");
            bytes = File.ReadAllBytes(archive < 0 ? path : path.Remove(archive, 1));
        }

        public bool isDone => true;
        public byte[] bytes { get; }
        public static string UnEscapeURL(string s) => WebUtility.UrlDecode(s);
    }

    /// <summary>Plays clips by name: there is no sound device, so playing is a state.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public bool mute { get; set; }
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = clip != null;
        /// <summary>A blank clip has no length: it is over as soon as it starts.</summary>
        public void PlayOneShot(AudioClip clip, float volume) { }
    }

    public static class RectTransformUtility
    {
        /// <summary>The point of the screen in the rectangle's own coordinates, the canvas centred on the screen.</summary>
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            Vector3 w = rect.WorldPosition(), s = rect.WorldScale();
            localPoint = default;
            if (s.x == 0 || s.y == 0) return false;
            localPoint = new Vector2((screenPoint.x - Screen.width / 2f - w.x) / s.x, (screenPoint.y - Screen.height / 2f - w.y) / s.y);
            return true;
        }
    }
}
