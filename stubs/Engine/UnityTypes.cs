// Stand-in for Unity's value types and services (UnityEngine): vectors, colours, random numbers,
// logging, player preferences, device settings, resources, cameras, renderers and WWW.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net.Http;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 one => new Vector3(1, 1, 1);
        public static Vector3 up => new Vector3(0, 1, 0);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float f) => new Vector3(a.x * f, a.y * f, a.z * f);
        public static Vector3 operator *(float f, Vector3 a) => a * f;
        public static Vector3 operator /(Vector3 a, float f) => new Vector3(a.x / f, a.y / f, a.z / f);
        public static Vector3 Scale(Vector3 a, Vector3 b) => new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * t;
        public void Normalize()
        {
            float m = MathF.Sqrt(x * x + y * y + z * z);
            if (m > 0) this = this / m;
        }

        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:0.##}, {1:0.##}, {2:0.##})", x, y, z);
    }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
    }

    /// <summary>Keeps the Euler angles it was made from; rotations are not composed.</summary>
    public struct Quaternion
    {
        Vector3 euler;
        public static Quaternion identity => new Quaternion();
        public static Quaternion Euler(float x, float y, float z) => new Quaternion { euler = new Vector3(Wrap(x), Wrap(y), Wrap(z)) };
        public Vector3 eulerAngles => euler;
        static float Wrap(float a) => (a % 360 + 360) % 360;
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color white => new Color(1, 1, 1);
    }

    public static class Mathf
    {
        public const float PI = MathF.PI;
        public static int RoundToInt(float f) => (int)Math.Round(f);
        public static float Lerp(float a, float b, float t) => a + (b - a) * t;
        public static float Sin(float f) => MathF.Sin(f);
        public static float Abs(float f) => MathF.Abs(f);
    }

    /// <summary>Seeded once a run, so every run is repeatable.</summary>
    public static class Random
    {
        internal static System.Random rng = new System.Random(1);
        public static int RandomRange(int min, int max) => rng.Next(min, max);
        public static float RandomRange(float min, float max) => min + (float)rng.NextDouble() * (max - min);
        /// <summary>
        /// Draws r, g and b as three uniform values, where Unity draws hue, saturation and value
        /// and converts them to a colour.
        /// </summary>
        public static Color ColorHSV() => new Color((float)rng.NextDouble(), (float)rng.NextDouble(), (float)rng.NextDouble());
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogException(Exception e) => Console.WriteLine(e);
    }

    public static class Application
    {
        /// <summary>
        /// Always false here, where Unity gives true while running inside its editor.
        /// </summary>
        public static bool isEditor => false;
        public static bool runInBackground;
    }

    public static class Screen
    {
        /// <summary>
        /// Does nothing here, unlike Unity, which changes the screen size and mode.
        /// </summary>
        public static void SetResolution(int width, int height, bool fullscreen) { }
    }

    public static class SystemInfo
    {
        /// <summary>
        /// Taken from DEVICE_ID, else the fixed "device-1", where Unity returns an id of the device
        /// itself.
        /// </summary>
        public static string deviceUniqueIdentifier => Environment.GetEnvironmentVariable("DEVICE_ID") ?? "device-1";
    }

    /// <summary>Kept in memory for the run.</summary>
    public static class PlayerPrefs
    {
        internal static Dictionary<string, object> values = new Dictionary<string, object>();
        public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out var v) ? (int)v : defaultValue;
        public static void SetInt(string key, int value) => values[key] = value;
        public static string GetString(string key, string defaultValue = "") => values.TryGetValue(key, out var v) ? (string)v : defaultValue;
        public static void SetString(string key, string value) => values[key] = value;
    }

    public static class AudioListener
    {
        public static float volume = 1;
    }

    /// <summary>
    /// What the host registered under a path, else a blank placeholder named after the path's last
    /// part: a Sprite or a Material when that type is asked for, otherwise an empty GameObject.
    /// </summary>
    public static class Resources
    {
        public static Dictionary<string, Object> assets = new Dictionary<string, Object>();

        public static Object Load(string path) => Load(path, typeof(GameObject));

        public static Object Load(string path, Type type)
        {
            if (assets.TryGetValue(path, out var found)) return found;
            string name = path.Substring(path.LastIndexOf('/') + 1);
            Object blank = type == typeof(Sprite) ? new Sprite()
                : type == typeof(Material) ? new Material()
                : EngineLoop.Asset(() => new GameObject(name));
            blank.name = name;
            return assets[path] = blank;
        }
    }

    public class Sprite : Object { }

    public class Material : Object
    {
        public Color color;
        /// <summary>
        /// The property name is ignored here, so every call sets the one colour, where Unity sets
        /// only the named shader property.
        /// </summary>
        public void SetColor(string property, Color value) => color = value;
    }

    public class Renderer : Component
    {
        public Material material;
        /// <summary>
        /// Both names reach one field here, where Unity's material getter gives the renderer its
        /// own copy of the shared material.
        /// </summary>
        public Material sharedMaterial { get => material; set => material = value; }
    }

    public class MeshRenderer : Renderer { }
    public class SkinnedMeshRenderer : Renderer { }
    public class Canvas : Behaviour { }

    public class Camera : Behaviour
    {
        /// <summary>
        /// Takes the first camera on an active object and ignores tags, where Unity picks the first
        /// enabled camera tagged MainCamera.
        /// </summary>
        public static Camera main =>
            EngineLoop.All().Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c && c.gameObject.activeInHierarchy);
    }

    public class Animator : Behaviour
    {
        public Dictionary<string, int> integers = new Dictionary<string, int>();
        public void SetInteger(string name, int value) => integers[name] = value;
    }
}

namespace UnityEngine.Networking
{
    /// <summary>
    /// A real HTTP GET, finished in its constructor. Every request goes to the address in the
    /// setting GAME_NET (default http://127.0.0.1:9991) with the asked URL's path and query kept;
    /// text stays empty when nothing answers. (The scripts reach it through this namespace.)
    /// </summary>
    public class WWW
    {
        static readonly HttpClient http = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        public string text = "";
        public bool isDone = true;

        public WWW(string url)
        {
            string net = Environment.GetEnvironmentVariable("GAME_NET") ?? "http://127.0.0.1:9991";
            try { text = http.GetStringAsync(net.TrimEnd('/') + new Uri(url).PathAndQuery).Result; }
            catch (AggregateException) { }
        }
    }
}
