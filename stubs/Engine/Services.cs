// Stand-in for Unity's small services (Mathf, Random, Time, Debug, Application, Screen, Input, Camera, SystemInfo, Gizmos, SceneManager, UnbiasedTime): just enough to run the game's scripts.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Mathf
    {

        public static int RoundToInt(float f) => (int)Math.Round(f);
        public static int FloorToInt(float f) => (int)Math.Floor(f);
        public static float Clamp(float v, float min, float max) => v < min ? min : v > max ? max : v;
        public static int Clamp(int v, int min, int max) => v < min ? min : v > max ? max : v;
        public static float Clamp01(float v) => Clamp(v, 0f, 1f);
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
    }

    public static class Time
    {
        public static float timeScale { get; set; } = 1f;
        public static float deltaTime => EngineHost.FrameStep * timeScale;
        public static float time => EngineHost.GameTime;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message?.ToString() ?? "Null");
        public static void LogWarning(object message) => Log("Warning: " + message);
        public static void LogError(object message) => Log("Error: " + message);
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
        public static bool isEditor => false;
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
    }

    /// <summary>An orthographic camera: world units map to screen pixels around the camera's position.</summary>
    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;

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
    }

    public static class Gizmos
    {
        public static Color color { get; set; } = Color.white;
        public static void DrawWireSphere(Vector3 center, float radius) { }
    }
}

namespace UnityEngine.SceneManagement
{
    /// <summary>Loads happen at the end of the current frame, as in Unity; the host registers the scenes.</summary>
    public static class SceneManager
    {
        public static void LoadScene(string sceneName) => EngineHost.RequestLoad(sceneName);
        public static void LoadScene(int sceneBuildIndex) => EngineHost.RequestLoad(sceneBuildIndex);
    }
}

/// <summary>Stand-in for the UnbiasedTime plug-in: the game clock (EngineHost.Now).</summary>
public class UnbiasedTime
{
    public static UnbiasedTime Instance { get; } = new UnbiasedTime();
    public System.DateTime Now() => UnityEngine.EngineHost.Now;
}
