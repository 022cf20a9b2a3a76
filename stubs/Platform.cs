// Stand-in for UnityEngine's platform services: Time, Input, Screen, PlayerPrefs, Application, Handheld, Android, SceneManager, ads, NativeShare, inspector attributes.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace UnityEngine
{
    public static class Time
    {
        static double t, tl;
        internal static int frameCount;
        public static float time => (float)t;
        public static float timeSinceLevelLoad { get => (float)tl; internal set => tl = value; }
        public static float deltaTime { get; private set; }
        public static float smoothDeltaTime => deltaTime;
        public static float unscaledDeltaTime { get; private set; }
        /// <summary>
        /// This stub derives this from the frame count at 60 per second, not from the wall clock as
        /// Unity does.
        /// </summary>
        public static float realtimeSinceStartup => frameCount / 60f;
        public static float timeScale { get; set; } = 1;
        internal static void Reset() { t = tl = 0; frameCount = 0; deltaTime = unscaledDeltaTime = 0; timeScale = 1; }
        /// <summary>
        /// Every frame here lasts exactly 1/60 s of unscaled time, while Unity measures the real
        /// frame duration.
        /// </summary>
        internal static void Advance()
        {
            frameCount++;
            unscaledDeltaTime = 1 / 60f;
            deltaTime = unscaledDeltaTime * timeScale;
            t += deltaTime;
            tl += deltaTime;
        }
    }

    public enum KeyCode
    {
        None = 0, Return = 13, Escape = 27, Space = 32, RightArrow = 275, LeftArrow = 276,
        JoystickButton0 = 330, JoystickButton1 = 331, JoystickButton2 = 332, JoystickButton3 = 333
    }

    public struct Touch
    {
        public Vector2 position { get; set; }
        public float pressure { get; set; }
        public float maximumPossiblePressure { get; set; }
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), seen = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();
        static readonly List<Touch> touches = new List<Touch>();
        internal static void Hold(KeyCode k) => held.Add(k);
        internal static void Release(KeyCode k) { held.Remove(k); seen.Remove(k); }
        internal static void AddTouch(float x) => touches.Add(new Touch { position = new Vector2(x, Screen.height / 2f), pressure = 1, maximumPossiblePressure = 1 });
        internal static void ClearTouches() => touches.Clear();
        internal static void Reset() { held.Clear(); seen.Clear(); down.Clear(); touches.Clear(); }
        internal static void NewFrame()
        {
            down.Clear();
            seen.IntersectWith(held);
            foreach (KeyCode k in held) if (seen.Add(k)) down.Add(k);
        }
        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        /// <summary>
        /// This stub reads only "Horizontal", from the arrow keys, and any other name gives 0.
        /// Unity reads the configured axes and throws for unknown names.
        /// </summary>
        public static float GetAxisRaw(string axisName) =>
            axisName == "Horizontal" ? (GetKey(KeyCode.RightArrow) ? 1 : 0) - (GetKey(KeyCode.LeftArrow) ? 1 : 0) : 0;
        public static int touchCount => touches.Count;
        public static Touch GetTouch(int index) => touches[index];
        public static bool touchPressureSupported => false;
    }

    public static class Screen
    {
        /// <summary>
        /// The screen size is fixed at 1920x1080 in this stub.
        /// </summary>
        public static int width => 1920;
        public static int height => 1080;
        public static Rect safeArea => new Rect(0, 0, width, height);
    }

    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> data = new Dictionary<string, object>();
        static string path;
        static string FilePath => path ??= Environment.GetEnvironmentVariable("PLAYERPREFS") is { Length: > 0 } p ? p
            : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "dogfight", "playerprefs.txt");
        internal static void UseFile(string file) { path = file; Load(); }
        internal static IEnumerable<KeyValuePair<string, object>> All() => data;
        internal static void Load()
        {
            data.Clear();
            if (!File.Exists(FilePath)) return;
            foreach (string[] f in File.ReadAllLines(FilePath).Select(l => l.Split('\t')).Where(f => f.Length == 3))
                data[Regex.Unescape(f[1])] = f[0] == "i" ? int.Parse(f[2], CultureInfo.InvariantCulture) : Regex.Unescape(f[2]);
        }
        static void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(FilePath)));
            File.WriteAllLines(FilePath, data.Select(kv => (kv.Value is int i
                ? "i\t" + Regex.Escape(kv.Key) + "\t" + i.ToString(CultureInfo.InvariantCulture)
                : "s\t" + Regex.Escape(kv.Key) + "\t" + Regex.Escape((string)kv.Value))));
        }
        public static int GetInt(string key, int defaultValue = 0) => data.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
        /// <summary>
        /// Each set here rewrites the whole file at once, while Unity keeps changes in memory until
        /// PlayerPrefs.Save or quit.
        /// </summary>
        public static void SetInt(string key, int value) { data[key] = value; Save(); }
        public static string GetString(string key, string defaultValue = "") => data.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
        public static void SetString(string key, string value) { data[key] = value ?? ""; Save(); }
    }

    public static class Application
    {
        /// <summary>
        /// Nothing is opened in this stub; the call is only reported.
        /// </summary>
        public static void OpenURL(string url) => Engine.Report("url " + url);
    }

    public static class Handheld
    {
        public static void Vibrate() => Engine.Report("vibrate");
    }

    public class AndroidJavaObject : IDisposable
    {
        internal AndroidJavaObject() { }
        /// <summary>
        /// This stub returns an empty object when asked for an AndroidJavaObject and the default
        /// for any other type; no Java field is read.
        /// </summary>
        public T GetStatic<T>(string fieldName) => typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject() : default;
        public T Call<T>(string methodName, params object[] args)
        {
            if (methodName == "moveTaskToBack") Engine.Report("moveTaskToBack");
            return default;
        }
        public void Dispose() { }
    }
    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) { }
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class SpaceAttribute : Attribute { public SpaceAttribute() { } public SpaceAttribute(float height) { } }
    [AttributeUsage(AttributeTargets.Field)]
    public class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
    [AttributeUsage(AttributeTargets.Field)]
    public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute { }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene { public string name { get; internal set; } }
    public static class SceneManager
    {
        public static void LoadScene(string sceneName) => Engine.pendingScene = sceneName;
        public static Scene GetActiveScene() => new Scene { name = Engine.activeScene };
    }
}

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }
    public class ShowOptions { public Action<ShowResult> resultCallback { get; set; } }
    public static class Advertisement
    {
        internal static ShowResult result = ShowResult.Finished;
        static bool ready;
        public static bool isSupported => true;
        public static void Initialize(string gameId) => ready = true;
        /// <summary>
        /// After Initialize, this stub reports every placement ready. Show then invokes the
        /// callback at once with the configured result.
        /// </summary>
        public static bool IsReady(string placementId) => ready;
        public static void Show(string placementId, ShowOptions showOptions) => showOptions?.resultCallback?.Invoke(result);
    }
}

namespace UnityEngine.SocialPlatforms { internal class Unused { } }

public static class NativeShare
{
    public static void ShareImage(UnityEngine.Texture2D texture) => UnityEngine.Engine.Report($"share {texture.width}x{texture.height}");
}
