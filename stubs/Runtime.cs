// Stand-in for the Unity engine (UnityEngine): Debug, Time, Application and PlayerPrefs kept in a file.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message)
        {
            Write(message);
        }

        /// <summary>
        /// Writes through the same writer as Log with no mark of severity, where Unity records it
        /// as an error with a stack trace.
        /// </summary>
        public static void LogError(object message)
        {
            Write(message);
        }

        private static void Write(object message)
        {
            string text = message == null ? "Null"
                : message is IFormattable formattable ? formattable.ToString(null, CultureInfo.InvariantCulture)
                : message.ToString();
            EngineLoop.logWriter?.WriteLine(text);
        }
    }

    public static class Time
    {
        internal static double timeD;
        internal static double unscaledTimeD;
        private static float scale = 1f;

        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float time => (float)timeD;
        public static int frameCount { get; internal set; }

        public static float timeScale
        {
            get { return scale; }
            set { scale = Math.Max(0f, value); }
        }

        internal static void Advance(float step)
        {
            unscaledDeltaTime = step;
            deltaTime = step * scale;
            timeD += deltaTime;
            unscaledTimeD += step;
            frameCount++;
        }

        internal static void ResetClock()
        {
            timeD = 0;
            unscaledTimeD = 0;
            deltaTime = 0f;
            unscaledDeltaTime = 0f;
            frameCount = 0;
            scale = 1f;
        }
    }

    public static class Application
    {
        public static bool isPlaying => true;

        /// <summary>
        /// Only sets a flag for the host loop; Unity closes a built player here.
        /// </summary>
        public static void Quit()
        {
            EngineLoop.quitRequested = true;
        }
    }

    public static class Physics
    {
        /// <summary>
        /// Read-only here, while Unity lets scripts assign gravity.
        /// </summary>
        public static Vector3 gravity { get; } = new Vector3(0f, -9.81f, 0f);
    }

    // Keys live in the file at filePath as "key=value" lines; it is read on first use (or when the path changes)
    // and written on every change.
    public static class PlayerPrefs
    {
        public static string filePath = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt");
        private static Dictionary<string, int> values;
        private static string loadedFrom;

        private static Dictionary<string, int> Values
        {
            get
            {
                if (values == null || loadedFrom != filePath)
                {
                    values = new Dictionary<string, int>();
                    loadedFrom = filePath;
                    if (filePath != null && File.Exists(filePath))
                    {
                        foreach (string line in File.ReadAllLines(filePath))
                        {
                            int at = line.LastIndexOf('=');
                            if (at > 0 && int.TryParse(line.Substring(at + 1), NumberStyles.Integer, CultureInfo.InvariantCulture, out int v))
                            {
                                values[line.Substring(0, at)] = v;
                            }
                        }
                    }
                }
                return values;
            }
        }

        /// <summary>
        /// Unity keeps changes in memory until Save or quit, while this stub writes the file on
        /// each SetInt.
        /// </summary>
        public static void SetInt(string key, int value)
        {
            Values[key] = value;
            Save();
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return Values.TryGetValue(key, out int v) ? v : defaultValue;
        }

        public static bool HasKey(string key)
        {
            return Values.ContainsKey(key);
        }

        public static void Save()
        {
            if (filePath == null)
            {
                return;
            }
            string folder = Path.GetDirectoryName(Path.GetFullPath(filePath));
            Directory.CreateDirectory(folder);
            File.WriteAllLines(filePath, Values.Select(kv => kv.Key + "=" + kv.Value.ToString(CultureInfo.InvariantCulture)));
        }

        internal static void Forget()
        {
            values = null;
            loadedFrom = null;
        }
    }
}
