// Stand-in for Unity's small services (Mathf, Random, Time, Debug, Application, Screen, Input, Camera, SystemInfo, Gizmos, SceneManager, UnbiasedTime): just enough to run the game's scripts.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Mathf
    {
        public const float PI = (float)Math.PI;
        public const float Infinity = float.PositiveInfinity;
        public const float Epsilon = float.Epsilon;
        public const float Deg2Rad = PI / 180f;
        public const float Rad2Deg = 180f / PI;

        public static int RoundToInt(float f) => (int)Math.Round(f);
        public static int FloorToInt(float f) => (int)Math.Floor(f);
        public static int CeilToInt(float f) => (int)Math.Ceiling(f);
        public static float Round(float f) => (float)Math.Round(f);
        public static float Floor(float f) => (float)Math.Floor(f);
        public static float Ceil(float f) => (float)Math.Ceiling(f);
        public static float Clamp(float v, float min, float max) => v < min ? min : v > max ? max : v;
        public static int Clamp(int v, int min, int max) => v < min ? min : v > max ? max : v;
        public static float Clamp01(float v) => Clamp(v, 0f, 1f);
        public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp01(t);
        public static float LerpUnclamped(float a, float b, float t) => a + (b - a) * t;
        public static float InverseLerp(float a, float b, float v) => a == b ? 0f : Clamp01((v - a) / (b - a));
        public static float MoveTowards(float current, float target, float maxDelta) =>
            Math.Abs(target - current) <= maxDelta ? target : current + Math.Sign(target - current) * maxDelta;
        public static float Min(float a, float b) => a < b ? a : b;
        public static int Min(int a, int b) => a < b ? a : b;
        public static float Min(params float[] values) => values.Min();
        public static float Max(float a, float b) => a > b ? a : b;
        public static int Max(int a, int b) => a > b ? a : b;
        public static float Max(params float[] values) => values.Max();
        public static float Abs(float f) => Math.Abs(f);
        public static int Abs(int i) => Math.Abs(i);
        public static float Sign(float f) => f >= 0 ? 1f : -1f;
        public static float Sqrt(float f) => (float)Math.Sqrt(f);
        public static float Pow(float f, float p) => (float)Math.Pow(f, p);
        public static float Sin(float f) => (float)Math.Sin(f);
        public static float Cos(float f) => (float)Math.Cos(f);
        public static float Atan2(float y, float x) => (float)Math.Atan2(y, x);
        public static bool Approximately(float a, float b) => Math.Abs(a - b) < Math.Max(1e-6f * Math.Max(Math.Abs(a), Math.Abs(b)), 1e-6f);
    }

    /// <summary>Unity's Random, backed by System.Random; InitState fixes the draws.</summary>
    public static class Random
    {
        static System.Random rng = new System.Random();
        public static void InitState(int seed) => rng = new System.Random(seed);
        internal static void Reseed() => rng = new System.Random();
        /// <summary>An int in [min, max) (max excluded); min when the range is empty.</summary>
        public static int Range(int min, int max) => max <= min ? min : rng.Next(min, max);
        /// <summary>A float in [min, max] (both included).</summary>
        public static float Range(float min, float max) => min + (max - min) * (float)rng.NextDouble();
        public static float value => (float)rng.NextDouble();
        public static Vector2 insideUnitCircle
        {
            get { double a = rng.NextDouble() * 2 * Math.PI, r = Math.Sqrt(rng.NextDouble()); return new Vector2((float)(r * Math.Cos(a)), (float)(r * Math.Sin(a))); }
        }
    }

    public static class Time
    {
        public static float timeScale { get; set; } = 1f;
        public static float deltaTime => EngineHost.FrameStep * timeScale;
        public static float unscaledDeltaTime => EngineHost.FrameStep;
        public static float time => EngineHost.GameTime;
        public static float unscaledTime => EngineHost.GameTime;
        public static float realtimeSinceStartup => EngineHost.GameTime;
        public static int frameCount => (int)EngineHost.frameCount;
    }

    public enum LogType { Error, Assert, Warning, Log, Exception }

    public static class Debug
    {
        static void Write(LogType type, object message)
        {
            string text = message?.ToString() ?? "Null";
            Console.WriteLine(type == LogType.Error ? "Error: " + text : type == LogType.Warning ? "Warning: " + text : text);
            Application.RaiseLog(text, type);
        }
        public static void Log(object message) => Write(LogType.Log, message);
        public static void Log(object message, Object context) => Write(LogType.Log, message);
        public static void LogFormat(string format, params object[] args) => Write(LogType.Log, string.Format(format, args));
        public static void LogWarning(object message) => Write(LogType.Warning, message);
        public static void LogWarning(object message, Object context) => Write(LogType.Warning, message);
        public static void LogWarningFormat(string format, params object[] args) => Write(LogType.Warning, string.Format(format, args));
        public static void LogError(object message) => Write(LogType.Error, message);
        public static void LogError(object message, Object context) => Write(LogType.Error, message);
        public static void LogErrorFormat(string format, params object[] args) => Write(LogType.Error, string.Format(format, args));
        public static void LogException(Exception e) => Write(LogType.Error, e.ToString());
    }

    public enum SystemLanguage
    {
        Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian,
        Faroese, Finnish, French, German, Greek, Hebrew, Hungarian, Icelandic, Indonesian, Italian, Japanese, Korean,
        Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian,
        Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        /// <summary>Every Debug message (tests can listen for errors).</summary>
        public static event LogCallback logMessageReceived;
        internal static void RaiseLog(string text, LogType type) => logMessageReceived?.Invoke(text, "", type);

        public static bool isEditor => false;
        public static bool isPlaying => true;
        public static string version => "1.0.0";
        public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;
        public static string LastOpenedURL { get; private set; }

        static string dataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "ZooTown");
        /// <summary>The folder for saves and PlayerPrefs; the host may point it elsewhere (created on use).</summary>
        public static string persistentDataPath
        {
            get { Directory.CreateDirectory(dataPath); return dataPath; }
            set
            {
                dataPath = Path.GetFullPath(value);
                Directory.CreateDirectory(dataPath);
                PlayerPrefs.Reload();
            }
        }

        public static void OpenURL(string url)
        {
            LastOpenedURL = url;
            Console.WriteLine("OpenURL: " + url);
        }
    }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier => "zootown-standin-device-0001";
        public static string deviceModel => "Stand-in";
        public static string operatingSystem => Environment.OSVersion.ToString();
    }

    public static class Screen
    {
        public static int width { get; set; } = 1920;
        public static int height { get; set; } = 1080;
    }

    /// <summary>The mouse: the host's clicks and taps press button 0 for one frame.</summary>
    public static class Input
    {
        static bool pressPending;
        static long pressFrame = -10;
        public static Vector3 mousePosition { get; set; }

        internal static void Press(Vector3 point) { mousePosition = point; pressPending = true; }
        internal static void BeginFrame(long frame) { if (pressPending) { pressFrame = frame; pressPending = false; } }
        internal static void Clear() { pressPending = false; pressFrame = -10; mousePosition = Vector3.zero; }

        public static bool GetMouseButtonDown(int button) => button == 0 && pressFrame == EngineHost.frameCount;
        public static bool GetMouseButton(int button) => button == 0 && pressFrame == EngineHost.frameCount;
        public static bool GetMouseButtonUp(int button) => button == 0 && pressFrame + 1 == EngineHost.frameCount;
        public static int touchCount => 0;
    }

    /// <summary>An orthographic camera: world units map to screen pixels around the camera's position.</summary>
    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;
        public bool orthographic = true;
        public Color backgroundColor = Color.black;

        /// <summary>The enabled camera tagged "MainCamera", else one on a root object, else any.</summary>
        public static Camera main
        {
            get
            {
                List<Camera> cams = EngineHost.FindObjects(typeof(Camera)).Cast<Camera>().Where(c => c.enabled).ToList();
                return cams.FirstOrDefault(c => c.CompareTag("MainCamera")) ?? cams.FirstOrDefault(c => c.transform.parent == null) ?? cams.FirstOrDefault();
            }
        }

        float UnitsPerPixel => 2f * orthographicSize / Screen.height;

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3(c.x + (p.x - Screen.width / 2f) * UnitsPerPixel, c.y + (p.y - Screen.height / 2f) * UnitsPerPixel, c.z + p.z);
        }
        public Vector3 WorldToScreenPoint(Vector3 w)
        {
            Vector3 c = transform.position;
            return new Vector3((w.x - c.x) / UnitsPerPixel + Screen.width / 2f, (w.y - c.y) / UnitsPerPixel + Screen.height / 2f, w.z - c.z);
        }
        public Vector3 WorldToViewportPoint(Vector3 w)
        {
            Vector3 s = WorldToScreenPoint(w);
            return new Vector3(s.x / Screen.width, s.y / Screen.height, s.z);
        }
        public Vector3 ViewportToWorldPoint(Vector3 v) => ScreenToWorldPoint(new Vector3(v.x * Screen.width, v.y * Screen.height, v.z));
    }

    public static class Gizmos
    {
        public static Color color { get; set; } = Color.white;
        public static void DrawWireSphere(Vector3 center, float radius) { }
        public static void DrawLine(Vector3 from, Vector3 to) { }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
        public int buildIndex { get; internal set; }
    }

    /// <summary>Loads happen at the end of the current frame, as in Unity; the host registers the scenes.</summary>
    public static class SceneManager
    {
        public static void LoadScene(string sceneName) => EngineHost.RequestLoad(sceneName);
        public static void LoadScene(int sceneBuildIndex) => EngineHost.RequestLoad(sceneBuildIndex);
        public static Scene GetActiveScene() => new Scene { name = EngineHost.activeSceneName, buildIndex = EngineHost.activeSceneIndex };
    }
}

/// <summary>Stand-in for the UnbiasedTime plug-in: the game clock (EngineHost.Now).</summary>
public class UnbiasedTime
{
    public static UnbiasedTime Instance { get; } = new UnbiasedTime();
    public System.DateTime Now() => UnityEngine.EngineHost.Now;
    public System.DateTime UtcNow() => UnityEngine.EngineHost.Now.ToUniversalTime();
}
