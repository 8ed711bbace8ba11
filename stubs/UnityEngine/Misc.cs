// Part of the engine stand-in: Time, Screen, Application, PlayerPrefs, Debug, Resources, settings, WWW.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public static class Time
    {
        static double time_, realtime;
        public static float time { get { return (float)time_; } }
        public static float deltaTime { get; private set; }
        /// <summary>
        /// Grows only by the steps the host passes to Advance, not by wall-clock time as in Unity,
        /// so it stands still between frames and runs at whatever pace the host sets.
        /// </summary>
        public static float realtimeSinceStartup { get { return (float)realtime; } }
        public static float timeScale { get; set; } = 1;
        public static int frameCount { get; private set; }

        internal static void Advance(float dt)
        {
            realtime += dt;
            deltaTime = dt * timeScale;
            time_ += deltaTime;
            frameCount++;
        }
        internal static void Reset() { time_ = 0; realtime = 0; deltaTime = 0; timeScale = 1; frameCount = 0; }
    }

    public static class Screen
    {
        internal static int desktopWidth = 1280, desktopHeight = 720;
        static int width_, height_;
        static bool resolutionSet;

        public static int width { get { return resolutionSet ? width_ : desktopWidth; } }
        public static int height { get { return resolutionSet ? height_ : desktopHeight; } }
        public static bool fullScreen { get; set; }
        public static bool showCursor { get; set; } = true;
        /// <summary>
        /// The refresh rate is fixed at 60 and the size is the host's desktop size, whereas Unity
        /// reports the monitor's actual mode.
        /// </summary>
        public static Resolution currentResolution { get { return new Resolution { width = desktopWidth, height = desktopHeight, refreshRate = 60 }; } }

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            width_ = width; height_ = height; fullScreen = fullscreen; resolutionSet = true;
        }

        internal static void Reset()
        {
            desktopWidth = 1280; desktopHeight = 720; resolutionSet = false; fullScreen = false; showCursor = true;
        }
    }

    public static class Application
    {
        public static int loadedLevel { get; internal set; }
        public static string loadedLevelName { get; internal set; } = "";
        public static int targetFrameRate { get; set; } = -1;

        // The load happens at the end of the current frame.
        public static void LoadLevel(int index)
        {
            if (index < 0 || index >= Host.SceneCount) { Debug.LogError("Level " + index + " couldn't be loaded because it has not been added to the build settings."); return; }
            Host.RequestLoad(index);
        }
        public static void LoadLevel(string name)
        {
            int index = Host.SceneIndex(name);
            if (index < 0) { Debug.LogError("Level '" + name + "' couldn't be loaded because it has not been added to the build settings."); return; }
            Host.RequestLoad(index);
        }
        public static void Quit() { Host.RequestQuit(); }
    }

    // Kept in memory, and in FilePath ("key\ttype\tvalue" lines) when the host names one.
    public static class PlayerPrefs
    {
        static string filePath;
        static Dictionary<string, KeyValuePair<char, string>> store;

        public static string FilePath { get { return filePath; } set { filePath = value; store = null; } }

        public static int GetInt(string key, int defaultValue)
        {
            return Get(key, 'i', out string v) ? int.Parse(v, CultureInfo.InvariantCulture) : defaultValue;
        }
        public static float GetFloat(string key, float defaultValue)
        {
            return Get(key, 'f', out string v) ? float.Parse(v, CultureInfo.InvariantCulture) : defaultValue;
        }

        public static void SetInt(string key, int value) { Set(key, 'i', value.ToString(CultureInfo.InvariantCulture)); }
        public static void SetFloat(string key, float value) { Set(key, 'f', value.ToString("R", CultureInfo.InvariantCulture)); }

        public static void Save()
        {
            if (filePath == null) return;
            var sb = new StringBuilder();
            foreach (var e in Store)
                sb.Append(Escape(e.Key)).Append('\t').Append(e.Value.Key == 'i' ? "int" : e.Value.Key == 'f' ? "float" : "string")
                  .Append('\t').Append(Escape(e.Value.Value)).Append('\n');
            string dir = Path.GetDirectoryName(Path.GetFullPath(filePath));
            if (!string.IsNullOrEmpty(dir)) Directory.CreateDirectory(dir);
            File.WriteAllText(filePath, sb.ToString());
        }

        internal static void Reset() { store = null; }

        static bool Get(string key, char type, out string value)
        {
            value = null;
            if (!Store.TryGetValue(key, out var e) || e.Key != type) return false;
            value = e.Value;
            return true;
        }
        static void Set(string key, char type, string value)
        {
            Store[key] = new KeyValuePair<char, string>(type, value);
            // In this stub every SetInt and SetFloat rewrites the whole file at once, unlike
            // Unity, which keeps changes in memory until Save is called or the application quits.
            Save();
        }

        static Dictionary<string, KeyValuePair<char, string>> Store
        {
            get
            {
                if (store != null) return store;
                store = new Dictionary<string, KeyValuePair<char, string>>();
                if (filePath != null && File.Exists(filePath))
                    foreach (var line in File.ReadAllLines(filePath))
                    {
                        var parts = line.Split('\t');
                        if (parts.Length != 3) continue;
                        char type = parts[1] == "int" ? 'i' : parts[1] == "float" ? 'f' : 's';
                        store[Unescape(parts[0])] = new KeyValuePair<char, string>(type, Unescape(parts[2]));
                    }
                return store;
            }
        }
        static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }
        static string Unescape(string s)
        {
            var sb = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] != '\\' || i + 1 == s.Length) { sb.Append(s[i]); continue; }
                char c = s[++i];
                sb.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
            }
            return sb.ToString();
        }
    }

    // The engine's log: one line each on standard error.
    public static class Debug
    {
        public static void Log(object message) { Write("", message); }
        public static void LogWarning(object message) { Write("Warning: ", message); }
        public static void LogError(object message) { Write("Error: ", message); }
        static void Write(string prefix, object message) { Console.Error.WriteLine(prefix + (message ?? "Null")); }
    }

    public static class Resources
    {
        public static Object Load(string path) { return Host.LoadAsset(path, null); }
        public static Object Load(string path, Type systemTypeInstance) { return Host.LoadAsset(path, systemTypeInstance); }
    }

    /// <summary>
    /// Linear (value 1) is not defined in this stub, unlike Unity's FogMode.
    /// </summary>
    public enum FogMode { Exponential = 2, ExponentialSquared = 3 }

    public static class RenderSettings
    {
        public static Color fogColor { get; set; } = Color.gray;
        public static FogMode fogMode { get; set; } = FogMode.ExponentialSquared;
        public static float fogDensity { get; set; } = 0.01f;
        public static float fogStartDistance { get; set; }
        public static float fogEndDistance { get; set; } = 300;
        public static Color ambientLight { get; set; } = new Color(0.2f, 0.2f, 0.2f, 1);
    }

    public static class QualitySettings
    {
        public static int maxQueuedFrames { get; set; } = -1;
    }

    public static class iPhoneSettings
    {
        public static bool screenCanDarken { get; set; } = true;
    }

    // A real HTTP request, made in the background; a coroutine may yield it until isDone.
    public class WWW
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
        volatile bool done;
        string error_, text_ = "";
        byte[] bytes_ = new byte[0];

        public string url { get; }
        public bool isDone { get { return done; } }
        public string error { get { return done ? error_ : null; } }
        public string text { get { return done ? text_ : ""; } }

        public WWW(string url, byte[] postData) : this(url, postData, null) { }
        // headers: a Hashtable (Unity 4) or a Dictionary<string, string>.
        public WWW(string url, byte[] postData, IDictionary headers)
        {
            this.url = url;
            var request = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, url);
            if (postData != null)
            {
                request.Content = new ByteArrayContent(postData);
                request.Content.Headers.TryAddWithoutValidation("Content-Type", "application/x-www-form-urlencoded");
            }
            if (headers != null)
                foreach (DictionaryEntry h in headers)
                {
                    string name = h.Key.ToString(), value = h.Value?.ToString() ?? "";
                    if (request.Content != null && name.StartsWith("Content-", StringComparison.OrdinalIgnoreCase))
                    {
                        request.Content.Headers.Remove(name);
                        request.Content.Headers.TryAddWithoutValidation(name, value);
                    }
                    else request.Headers.TryAddWithoutValidation(name, value);
                }
            Task.Run(async () =>
            {
                try
                {
                    using (var response = await client.SendAsync(request))
                    {
                        bytes_ = await response.Content.ReadAsByteArrayAsync();
                        text_ = Encoding.UTF8.GetString(bytes_);
                        if (!response.IsSuccessStatusCode) error_ = (int)response.StatusCode + " " + response.ReasonPhrase;
                    }
                }
                catch (Exception ex) { error_ = ex.InnerException?.Message ?? ex.Message; }
                finally { done = true; }
            });
        }
    }
}

namespace UnityEngine.SocialPlatforms
{
    // Only so that the scripts' "using UnityEngine.SocialPlatforms;" lines resolve.
    public enum UserState { }
}
