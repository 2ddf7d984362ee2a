// Stand-in for the engine's data and platform services: PlayerPrefs (a file), JsonUtility, WWW (HttpClient,
// through the proxy named by http_proxy), Resources, ScreenCapture (a blank PNG) and the Java bridge (logged).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization.Metadata;
using System.Threading.Tasks;

namespace UnityEngine
{
    /// <summary>Kept in playerprefs.json under Application.persistentDataPath, written on every change.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, string> values = new Dictionary<string, string>();
        static string File => Path.Combine(Application.persistentDataPath, "playerprefs.json");

        internal static void Load() =>
            values = System.IO.File.Exists(File) ? JsonSerializer.Deserialize<Dictionary<string, string>>(System.IO.File.ReadAllText(File)) : new Dictionary<string, string>();
        static void Set(string key, string value)
        {
            values[key] = value;
            Directory.CreateDirectory(Application.persistentDataPath);
            System.IO.File.WriteAllText(File, JsonSerializer.Serialize(values));
        }
        static string Get(string key, char type) => values.TryGetValue(key, out var v) && v[0] == type ? v.Substring(2) : null;

        public static bool HasKey(string key) => values.ContainsKey(key);
        public static int GetInt(string key, int defaultValue = 0) => int.TryParse(Get(key, 'i'), out var v) ? v : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0) => float.TryParse(Get(key, 'f'), System.Globalization.CultureInfo.InvariantCulture, out var v) ? v : defaultValue;
        public static string GetString(string key, string defaultValue = "") => Get(key, 's') ?? defaultValue;
        public static void SetInt(string key, int value) => Set(key, "i:" + value);
        public static void SetFloat(string key, float value) => Set(key, "f:" + value.ToString("R", System.Globalization.CultureInfo.InvariantCulture));
        public static void SetString(string key, string value) => Set(key, "s:" + value);
    }

    /// <summary>Public fields only; engine objects are left out, as Unity does.</summary>
    public static class JsonUtility
    {
        static readonly JsonSerializerOptions options = new JsonSerializerOptions
        {
            IncludeFields = true,
            TypeInfoResolver = new DefaultJsonTypeInfoResolver { Modifiers = { info => {
                // System.Text.Json with IncludeFields takes public fields only, so private fields
                // marked SerializeField are left out here, where Unity's JsonUtility writes and
                // reads them.
                foreach (var p in info.Properties.Where(p => !(p.AttributeProvider is FieldInfo) || typeof(Object).IsAssignableFrom(p.PropertyType)).ToList())
                    info.Properties.Remove(p);
            } } }
        };
        static readonly JsonSerializerOptions pretty = new JsonSerializerOptions(options) { WriteIndented = true };
        public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, options);
        public static string ToJson(object obj, bool prettyPrint = false) => JsonSerializer.Serialize(obj, obj.GetType(), prettyPrint ? pretty : options);
    }

    /// <summary>A real HTTP GET; the standard http_proxy variable points the game's server names elsewhere.</summary>
    public class WWW : CustomYieldInstruction, IDisposable
    {
        static HttpClient client;
        static string clientProxy;
        readonly Task<HttpResponseMessage> request;
        readonly System.Threading.CancellationTokenSource cancel = new System.Threading.CancellationTokenSource();
        string body;

        public WWW(string url)
        {
            var proxy = Environment.GetEnvironmentVariable("http_proxy");
            if (client == null || proxy != clientProxy)
            {
                clientProxy = proxy;
                client = new HttpClient(new HttpClientHandler { Proxy = string.IsNullOrEmpty(proxy) ? null : new WebProxy(proxy), UseProxy = !string.IsNullOrEmpty(proxy) }) { Timeout = TimeSpan.FromSeconds(10) };
            }
            request = client.GetAsync(url, cancel.Token);
        }

        public bool isDone => request.IsCompleted;
        public override bool keepWaiting => !isDone;
        public string error => !isDone ? null
            : request.IsFaulted || request.IsCanceled ? (request.Exception?.GetBaseException().Message ?? "timed out")
            : request.Result.IsSuccessStatusCode ? null : $"{(int)request.Result.StatusCode} {request.Result.ReasonPhrase}";
        public string text => body ??= isDone && error == null ? request.Result.Content.ReadAsStringAsync().Result : "";

        /// <summary>Aborts the request if it is still running.</summary>
        public void Dispose() => cancel.Cancel();

        public static string EscapeURL(string s) => Uri.EscapeDataString(s).Replace("%20", "+");
    }

    public static class Resources
    {
        /// <summary>The project's assets by name, else a file under Resources/ beside the program.</summary>
        public static Object Load(string path)
        {
            if (Engine.resources.TryGetValue(path, out var asset)) return asset;
            var file = Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "Resources"), path + ".*").FirstOrDefault();
            // Any matching file comes back as a TextAsset read as text, even an image, where Unity
            // returns the asset as the type it was imported as.
            return file == null ? null : new TextAsset { name = path, text = System.IO.File.ReadAllText(file) };
        }

        public static Object[] FindObjectsOfTypeAll(Type type)
        {
            // Inactive objects are kept, as in Unity, but prefabs are left out, while Unity also
            // returns loaded assets such as prefabs.
            var found = Engine.objects.Where(g => !g.destroyed && !g.isPrefab).SelectMany(g => g.components.Cast<Object>().Prepend(g)).Where(type.IsInstanceOfType).ToArray();
            var result = Array.CreateInstance(type, found.Length);
            Array.Copy(found, result, found.Length);
            return (Object[])result;
        }
    }

    public static class ScreenCapture
    {
        static readonly byte[] blankPng = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mP8/5+hHgAHggJ/PchI7wAAAABJRU5ErkJggg==");
        public static void CaptureScreenshot(string filename)
        {
            var path = Path.Combine(Application.persistentDataPath, filename);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            // The file is written at once here; Unity writes it only after the frame has rendered.
            System.IO.File.WriteAllBytes(path, blankPng);
            Engine.log("[screenshot] " + path);
        }
    }

    /// <summary>The Java bridge: no Android here, so each call is logged and answers a stand-in object.</summary>
    public class AndroidJavaObject
    {
        protected readonly string className;
        public AndroidJavaObject(string className, params object[] args)
        {
            this.className = className;
            if (!(this is AndroidJavaClass)) Engine.log($"[java] new {className}({Args(args)})");
        }
        protected static string Args(object[] args) => string.Join(", ", args.Select(a => a is AndroidJavaObject j ? j.className : a?.ToString()));
        /// <summary>
        /// Unity returns what the Java side returns; here a string call answers "className.member",
        /// an object call a new AndroidJavaClass with that name, and any other type its default,
        /// such as 0 or false.
        /// </summary>
        protected T Answer<T>(string member) => typeof(T) == typeof(string) ? (T)(object)(className + "." + member)
            : typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaClass(className + "." + member) : default;

        public void Call(string method, params object[] args) => Engine.log($"[java] {className}.{method}({Args(args)})");
        public T Call<T>(string method, params object[] args) { Call(method, args); return Answer<T>(method); }
        public T CallStatic<T>(string method, params object[] args) { Call(method, args); return Answer<T>(method); }
        public T GetStatic<T>(string field) => Answer<T>(field);
    }
    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }

    public static class Social
    {
        /// <summary>
        /// Starts as null here, so localUser and ReportScore throw until Active is assigned, while
        /// Unity supplies a default platform.
        /// </summary>
        public static SocialPlatforms.ISocialPlatform Active { get; set; }
        public static SocialPlatforms.ILocalUser localUser => Active.localUser;
        public static void ReportScore(long score, string board, Action<bool> callback) => Active.ReportScore(score, board, callback);
    }
}

namespace UnityEngine.SocialPlatforms
{
    public enum TimeScope { AllTime }
    public enum UserScope { Global }
    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
        void ReportScore(long score, string board, Action<bool> callback);
        ILeaderboard CreateLeaderboard();
    }
    public interface ILocalUser
    {
        bool authenticated { get; }
        string userName { get; }
        string id { get; }
        void Authenticate(Action<bool> callback);
    }
    public interface IScore
    {
        string userID { get; }
        long value { get; }
    }
    public interface ILeaderboard
    {
        string id { get; set; }
        TimeScope timeScope { get; set; }
        UserScope userScope { get; set; }
        IScore[] scores { get; }
        void LoadScores(Action<bool> callback);
    }
}
