// Stand-in for Unity's stored data and assets (PlayerPrefs, Resources, TextAsset, ScreenCapture): just enough to run the game's scripts.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace UnityEngine
{
    /// <summary>Settings kept in "PlayerPrefs.txt" under persistentDataPath: one "type TAB key TAB value" line each.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, (char type, string value)> values;

        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");
        internal static void Reload() => values = null;

        static Dictionary<string, (char type, string value)> Values
        {
            get
            {
                if (values != null) return values;
                values = new Dictionary<string, (char type, string value)>();
                if (File.Exists(FilePath))
                    foreach (string line in File.ReadAllLines(FilePath))
                    {
                        string[] parts = line.Split('\t');
                        if (parts.Length == 3 && parts[0].Length == 1) values[Unescape(parts[1])] = (parts[0][0], Unescape(parts[2]));
                    }
                return values;
            }
        }

        static string Escape(string s) => s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
        static string Unescape(string s)
        {
            var sb = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] != '\\' || i + 1 == s.Length) { sb.Append(s[i]); continue; }
                char n = s[++i];
                sb.Append(n == 't' ? '\t' : n == 'n' ? '\n' : n == 'r' ? '\r' : n);
            }
            return sb.ToString();
        }

        public static void Save()
        {
            var sb = new StringBuilder();
            foreach (KeyValuePair<string, (char type, string value)> kv in Values)
                sb.Append(kv.Value.type).Append('\t').Append(Escape(kv.Key)).Append('\t').Append(Escape(kv.Value.value)).Append('\n');
            File.WriteAllText(FilePath, sb.ToString());
        }

        /// <summary>
        /// Each set writes the whole file at once, unlike Unity, which keeps changes in memory
        /// until Save is called or the application quits.
        /// </summary>
        static void Set(string key, char type, string value) { Values[key] = (type, value); Save(); }
        static string Get(string key, char type) => Values.TryGetValue(key, out var v) && v.type == type ? v.value : null;

        public static void SetInt(string key, int value) => Set(key, 'i', value.ToString(CultureInfo.InvariantCulture));
        public static void SetString(string key, string value) => Set(key, 's', value ?? "");
        public static int GetInt(string key, int defaultValue = 0) =>
            Get(key, 'i') is string s && int.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out int v) ? v : defaultValue;
        public static string GetString(string key, string defaultValue = "") => Get(key, 's') ?? defaultValue;
        public static bool HasKey(string key) => Values.ContainsKey(key);
    }

    public class TextAsset : Object
    {
        readonly byte[] data;
        public TextAsset() : this("") { }
        public TextAsset(string text) { data = Encoding.UTF8.GetBytes(text ?? ""); }
        internal TextAsset(string name, byte[] bytes) { this.name = name; data = bytes; }
        public string text => new UTF8Encoding(false).GetString(data).TrimStart('\uFEFF');
        public byte[] bytes => data;
    }

    /// <summary>Text assets from the "Resources" folder beside the program, prefabs the host registered, blank placeholders.</summary>
    public static class Resources
    {
        static readonly Dictionary<(string, Type), Object> placeholders = new Dictionary<(string, Type), Object>();
        static readonly HashSet<string> placeholderTypes = new HashSet<string> { "Sprite", "Texture2D", "AudioClip", "Font" };
        internal static void ClearCache() => placeholders.Clear();

        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;
        public static Object Load(string path) => Load(path, typeof(Object));
        /// <summary>
        /// Reads the same Resources folder and registered prefabs as Load, unlike Unity, whose
        /// GetBuiltinResource loads from the engine's built-in resources.
        /// </summary>
        public static T GetBuiltinResource<T>(string path) where T : Object => Load(path, typeof(T)) as T;
        public static Object Load(string path, Type type)
        {
            if (type.IsAssignableFrom(typeof(GameObject)) || typeof(Component).IsAssignableFrom(type))
            {
                GameObject prefab = EngineHost.RegisteredPrefab(path);
                if (prefab != null) return type.IsInstanceOfType(prefab) ? prefab : prefab.GetComponent(type);
            }
            // Only .json, .txt and .bytes files are looked for, while Unity also loads other text
            // extensions such as .xml and .csv as TextAssets.
            if (type.IsAssignableFrom(typeof(TextAsset)))
                foreach (string ext in new[] { ".json", ".txt", ".bytes" })
                {
                    string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ext);
                    if (File.Exists(file)) return new TextAsset(Path.GetFileName(path), File.ReadAllBytes(file));
                }
            // A missing Sprite, Texture2D, AudioClip or Font comes back as a cached blank object
            // named after the path, whereas Unity's Resources.Load returns null when no asset is
            // found.
            if (placeholderTypes.Contains(type.Name) && type.GetConstructor(Type.EmptyTypes) != null)
            {
                if (!placeholders.TryGetValue((path, type), out Object blank))
                {
                    blank = (Object)Activator.CreateInstance(type);
                    blank.name = Path.GetFileName(path);
                    placeholders[(path, type)] = blank;
                }
                return blank;
            }
            return null;
        }
    }

    /// <summary>Writes a blank 1x1 transparent PNG, since there is no screen to capture.</summary>
    public static class ScreenCapture
    {
        /// <summary>As in Unity, the file is written at the end of the frame, after the frame's scripts have run.</summary>
        public static void CaptureScreenshot(string filename)
        {
            string path = Path.Combine(Application.persistentDataPath, filename);
            Action<float> write = null;
            write = deltaTime =>
            {
                EngineHost.Tick -= write;
                File.WriteAllBytes(path, BlankPng());
            };
            EngineHost.Tick += write;
        }

        internal static byte[] BlankPng()
        {
            var png = new MemoryStream();
            png.Write(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G', 0x0D, 0x0A, 0x1A, 0x0A });
            // IHDR: width 1, height 1, 8 bits, RGBA, default compression/filter/interlace
            Chunk(png, "IHDR", new byte[] { 0, 0, 0, 1, 0, 0, 0, 1, 8, 6, 0, 0, 0 });
            var zipped = new MemoryStream();
            using (var z = new ZLibStream(zipped, CompressionLevel.Optimal, true)) z.Write(new byte[] { 0, 0, 0, 0, 0 }); // filter byte + one pixel
            Chunk(png, "IDAT", zipped.ToArray());
            Chunk(png, "IEND", Array.Empty<byte>());
            return png.ToArray();
        }

        static void Chunk(Stream s, string type, byte[] data)
        {
            byte[] typeBytes = Encoding.ASCII.GetBytes(type);
            WriteBigEndian(s, (uint)data.Length);
            s.Write(typeBytes);
            s.Write(data);
            uint crc = Crc32(Crc32(0xFFFFFFFF, typeBytes), data) ^ 0xFFFFFFFF;
            WriteBigEndian(s, crc);
        }

        static void WriteBigEndian(Stream s, uint v) => s.Write(new[] { (byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v });

        static uint Crc32(uint crc, byte[] data)
        {
            foreach (byte b in data)
            {
                crc ^= b;
                for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
            }
            return crc;
        }
    }
}
