// Stand-in for the Unity engine (UnityEngine): Time, Application, Input, Random, Debug, PlayerPrefs, QualitySettings.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public static class Time
    {
        // Frame time * timeScale; the fixed step (0.02) inside FixedUpdate.
        public static float deltaTime { get; internal set; }
        public static float timeScale { get; set; } = 1f;
    }

    public enum SystemLanguage
    {
        English = 10,
        Korean = 23,
    }

    public static class Application
    {
        internal static int? pendingLevel;

        public static int loadedLevel { get; internal set; }
        public static string loadedLevelName { get; internal set; } = "Level0";
        /// <summary>
        /// Defaults to English and can be set, whereas Unity reports the device's language through
        /// a read-only property.
        /// </summary>
        public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;
        /// <summary>
        /// Engine.Step never reads this, so the frame rate is whatever the caller passes to Step or
        /// Run.
        /// </summary>
        public static int targetFrameRate { get; set; } = -1;

        // Takes effect at the end of the current frame (Engine.Step).
        public static void LoadLevel(int index)
        {
            pendingLevel = index;
        }

        public static void Quit()
        {
            // Only a flag is raised and the loop keeps running until the host checks
            // Engine.QuitRequested, while Unity closes the player.
            Engine.QuitRequested = true;
        }
    }

    public enum KeyCode
    {
        Escape = 27,
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();

        public static bool GetKeyDown(KeyCode key)
        {
            return down.Contains(key);
        }

        // The key reads as pressed down during the next frame.
        public static void PressKey(KeyCode key)
        {
            lock (pressed) pressed.Add(key);
        }

        internal static void BeginFrame()
        {
            lock (pressed)
            {
                down.UnionWith(pressed);
                pressed.Clear();
            }
        }

        internal static void EndFrame()
        {
            down.Clear();
        }

        internal static void Clear()
        {
            lock (pressed) pressed.Clear();
            down.Clear();
        }
    }

    public static class Random
    {
        static System.Random random = new System.Random();

        public static void InitState(int seed)
        {
            random = new System.Random(seed);
        }

        // max is exclusive.
        public static int Range(int min, int max)
        {
            return min < max ? random.Next(min, max) : min;
        }
    }

    public static class Debug
    {
        static TextWriter output;

        // Where Debug.Log writes; Console.Error unless set.
        public static TextWriter Output
        {
            get { return output ?? Console.Error; }
            set { output = value; }
        }

        public static void Log(object message)
        {
            Output.WriteLine(message);
        }
    }

    public static class QualitySettings
    {
        public static int vSyncCount { get; set; } = 1;
    }

    // Values live in memory and are written to FilePath (one "type key value" line each, tab separated, escaped)
    // on Save and on every Set; read lazily from FilePath when first used after FilePath was set.
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        static string filePath;
        static bool loaded;

        public static string FilePath
        {
            get { return filePath; }
            set { filePath = value; loaded = false; }
        }

        public static bool HasKey(string key) { Load(); return values.ContainsKey(key); }

        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue) { return Get(key, defaultValue); }
        public static void SetInt(string key, int value) { Set(key, value); }

        public static float GetFloat(string key) { return GetFloat(key, 0f); }
        public static float GetFloat(string key, float defaultValue) { return Get(key, defaultValue); }
        public static void SetFloat(string key, float value) { Set(key, value); }

        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue) { return Get(key, defaultValue); }
        public static void SetString(string key, string value) { Set(key, value ?? ""); }

        public static void Save()
        {
            Load();
            // With no FilePath, values live only in memory for this process, whereas Unity keeps
            // them in its platform storage.
            if (string.IsNullOrEmpty(filePath)) return;
            var text = new StringBuilder();
            foreach (var pair in values)
            {
                string type = pair.Value is int ? "i" : pair.Value is float ? "f" : "s";
                string value = pair.Value is float f ? f.ToString("R", CultureInfo.InvariantCulture)
                    : Convert.ToString(pair.Value, CultureInfo.InvariantCulture);
                text.Append(type).Append('\t').Append(Escape(pair.Key)).Append('\t').Append(Escape(value)).Append('\n');
            }
            string dir = Path.GetDirectoryName(Path.GetFullPath(filePath));
            Directory.CreateDirectory(dir);
            File.WriteAllText(filePath, text.ToString());
        }

        static T Get<T>(string key, T defaultValue)
        {
            Load();
            return values.TryGetValue(key, out object value) && value is T typed ? typed : defaultValue;
        }

        static void Set(string key, object value)
        {
            Load();
            values[key] = value;
            Save();
        }

        static void Load()
        {
            if (loaded) return;
            loaded = true;
            values.Clear();
            if (string.IsNullOrEmpty(filePath) || !File.Exists(filePath)) return;
            foreach (string line in File.ReadAllLines(filePath))
            {
                string[] parts = line.Split('\t');
                if (parts.Length != 3) continue;
                string key = Unescape(parts[1]), value = Unescape(parts[2]);
                if (parts[0] == "i" && int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out int i)) values[key] = i;
                else if (parts[0] == "f" && float.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out float f)) values[key] = f;
                else if (parts[0] == "s") values[key] = value;
            }
        }

        static string Escape(string s)
        {
            return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
        }

        static string Unescape(string s)
        {
            var sb = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                char c = s[i];
                if (c == '\\' && i + 1 < s.Length)
                {
                    char n = s[++i];
                    sb.Append(n == 't' ? '\t' : n == 'n' ? '\n' : n == 'r' ? '\r' : n);
                }
                else sb.Append(c);
            }
            return sb.ToString();
        }
    }
}
