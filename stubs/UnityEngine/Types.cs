// Stand-in for the engine's value types and static services (math, time, input, screen, application, log).
using System;
using System.IO;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 one => new Vector2(1, 1);
        public static Vector2 down => new Vector2(0, -1);
        public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
        public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
        public static Vector2 operator *(float d, Vector2 a) => a * d;
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
        public override string ToString() => $"({x:0.##}, {y:0.##})";
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z = 0) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 one => new Vector3(1, 1, 1);
        public static Vector3 up => new Vector3(0, 1, 0);
        public static Vector3 down => new Vector3(0, -1, 0);
        public static Vector3 right => new Vector3(1, 0, 0);
        public static Vector3 forward => new Vector3(0, 0, 1);
        public static Vector3 back => new Vector3(0, 0, -1);
        public float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);
        public Vector3 normalized => magnitude > 1e-5f ? this / magnitude : zero;
        public static Vector3 Scale(Vector3 a, Vector3 b) => new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * t;
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator -(Vector3 a) => new Vector3(-a.x, -a.y, -a.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static Vector3 operator *(float d, Vector3 a) => a * d;
        public static Vector3 operator /(Vector3 a, float d) => new Vector3(a.x / d, a.y / d, a.z / d);
        public override string ToString() => $"({x:0.##}, {y:0.##}, {z:0.##})";
    }

    /// <summary>Only the identity rotation is named; objects turn about z through Transform.</summary>
    public struct Quaternion
    {
        public static Quaternion identity => new Quaternion();
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a = 1f) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color white => new Color(1, 1, 1);
        public static Color black => new Color(0, 0, 0);
        public static Color operator +(Color x, Color y) => new Color(x.r + y.r, x.g + y.g, x.b + y.b, x.a + y.a);
        public static Color operator -(Color x, Color y) => new Color(x.r - y.r, x.g - y.g, x.b - y.b, x.a - y.a);
        public static implicit operator Color32(Color c) => new Color32(B(c.r), B(c.g), B(c.b), B(c.a));
        static byte B(float f) => (byte)Math.Round(Mathf.Clamp01(f) * 255);
    }

    public struct Color32
    {
        public byte r, g, b, a;
        public Color32(byte r, byte g, byte b, byte a) { this.r = r; this.g = g; this.b = b; this.a = a; }
    }

    public struct Bounds
    {
        public Vector3 center, size;
        public Bounds(Vector3 center, Vector3 size) { this.center = center; this.size = size; }
        public Vector3 extents => size * 0.5f;
        const float eps = 1e-4f;
        public bool Contains(Vector3 p) => Contains2D(p) && Math.Abs(p.z - center.z) <= extents.z + eps;
        internal bool Contains2D(Vector3 p) => Math.Abs(p.x - center.x) <= extents.x + eps && Math.Abs(p.y - center.y) <= extents.y + eps;
        internal bool Intersects2D(Bounds o) => Math.Abs(center.x - o.center.x) <= extents.x + o.extents.x && Math.Abs(center.y - o.center.y) <= extents.y + o.extents.y;
    }

    public static class Mathf
    {
        public const float Deg2Rad = (float)(Math.PI / 180);
        public static float Sin(float f) => (float)Math.Sin(f);
        public static float Cos(float f) => (float)Math.Cos(f);
        public static float Abs(float f) => Math.Abs(f);
        public static float Sign(float f) => f >= 0 ? 1 : -1;
        public static float Min(float a, float b) => Math.Min(a, b);
        public static float Clamp01(float f) => f < 0 ? 0 : f > 1 ? 1 : f;
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();
        public static int Range(int min, int max) => max <= min ? min : random.Next(min, max);
        /// <summary>
        /// max is never returned, since NextDouble stays below 1, while Unity's float Range can
        /// return max.
        /// </summary>
        public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
    }

    [AttributeUsage(AttributeTargets.Field)] public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Field)] public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
    [AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }

    public static class Time
    {
        public static float deltaTime, time, timeScale = 1;
        public static int frameCount;
        /// <summary>
        /// Fixed at Unity's default of 0.02 and cannot be set, unlike Unity.
        /// </summary>
        public static float fixedDeltaTime => 0.02f;
        internal static void Reset() { deltaTime = time = 0; timeScale = 1; frameCount = 0; }
        internal static void Advance(float dt) { frameCount++; deltaTime = dt * timeScale; time += deltaTime; }
    }

    public static class SleepTimeout { public const int NeverSleep = -1; }

    public static class Screen
    {
        /// <summary>
        /// A fixed 1080 by 1920 portrait size, not the real screen size that Unity reports.
        /// </summary>
        public static int width => 1080;
        public static int height => 1920;
        public static int sleepTimeout;
    }

    public enum RuntimePlatform { Android }

    public static class Application
    {
        /// <summary>
        /// Fixed answers: always Android, never the editor and version always "1.0", where Unity
        /// reports the running platform and the project's version.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.Android;
        public static bool isEditor => false;
        public static string version => "1.0";
        public static int targetFrameRate;
        /// <summary>The folder is chosen by the PERSISTENT_DATA_PATH environment variable.</summary>
        public static string persistentDataPath =>
            Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH") ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "MyValerka");
        /// <summary>
        /// Only logged here; no page is opened, unlike Unity.
        /// </summary>
        public static void OpenURL(string url) => Engine.log("[url] " + url);
        /// <summary>
        /// Only logs and sets Engine.quit; unlike Unity, the process is not ended by this call.
        /// </summary>
        public static void Quit() { Engine.log("[quit]"); Engine.quit = true; }
    }

    public static class Debug
    {
        public static void Log(object message) => Engine.log(message?.ToString());
        public static void LogWarning(object message) => Engine.log(message?.ToString());
        public static void LogError(object message) => Engine.log("[error] " + message);
        public static void LogException(Exception e) => Engine.log($"[exception] {e.GetType().Name}: {e.Message}\n  {e.StackTrace?.Split('\n')[0].Trim()}");
    }

    public enum KeyCode { None, Space, KeypadEnter, R }

    public static class Input
    {
        internal static bool[] down = new bool[1], held = new bool[1], up = new bool[1];
        static KeyCode keyDown, keyUp;
        public static Vector3 mousePosition { get; private set; }
        internal static Vector3 World => Camera.main.ScreenToWorldPoint(new Vector3(mousePosition.x, mousePosition.y, 10));

        /// <summary>
        /// Only button 0 is tracked, so buttons 1 and 2 always read false, unlike Unity.
        /// </summary>
        public static bool GetMouseButton(int button) => button == 0 && held[0];
        public static bool GetMouseButtonDown(int button) => button == 0 && down[0];
        public static bool GetMouseButtonUp(int button) => button == 0 && up[0];
        /// <summary>
        /// One key down and one key up are kept per frame, so a second key pressed in the same
        /// frame replaces the first, where Unity reports each key.
        /// </summary>
        public static bool GetKeyDown(KeyCode key) => key == keyDown;
        public static bool GetKeyUp(KeyCode key) => key == keyUp;

        // Host side: the player turns typed commands into these.
        public static void PointerDown(Vector3 world) { PointerMove(world); down[0] = held[0] = true; }
        public static void PointerMove(Vector3 world) => mousePosition = Camera.main.WorldToScreenPoint(world);
        public static void PointerUp() { if (held[0]) up[0] = true; held[0] = false; }
        public static void KeyDown(KeyCode key) => keyDown = key;
        public static void KeyUp(KeyCode key) => keyUp = key;
        internal static void EndFrame() { down[0] = up[0] = false; keyDown = keyUp = KeyCode.None; }
        internal static void Reset() { EndFrame(); held[0] = false; mousePosition = Vector3.zero; }
    }
}
