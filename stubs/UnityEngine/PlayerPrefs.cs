// Stand-in for the Unity engine's PlayerPrefs: kept in memory, written to a text file by Save and
// read from it on first use. The file is $FARM_PREFS, or playerprefs.txt beside the program. One
// entry a line: type (i or f), key and value, tab-separated, with \ tab and line breaks escaped.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
    /// <summary>
    /// Only int and float values are held here; Unity's PlayerPrefs also has SetString, GetString
    /// and DeleteKey.
    /// </summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, object> prefs;

        static string FilePath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("FARM_PREFS");
                return string.IsNullOrEmpty(path) ? Path.Combine(AppContext.BaseDirectory, "playerprefs.txt") : path;
            }
        }

        static Dictionary<string, object> Prefs
        {
            get
            {
                if (prefs == null) prefs = Load();
                return prefs;
            }
        }

        /// <summary>Drops the copy in memory; the next use reads the file again.</summary>
        internal static void Reload() { prefs = null; }

        public static bool HasKey(string key) { return Prefs.ContainsKey(key); }
        public static void DeleteAll() { Prefs.Clear(); }

        public static void SetInt(string key, int value) { Prefs[key] = value; }
        public static void SetFloat(string key, float value) { Prefs[key] = value; }

        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue) { return Prefs.TryGetValue(key, out var v) && v is int i ? i : defaultValue; }
        public static float GetFloat(string key) { return GetFloat(key, 0f); }
        public static float GetFloat(string key, float defaultValue) { return Prefs.TryGetValue(key, out var v) && v is float f ? f : defaultValue; }

        /// <summary>
        /// Unity also writes the prefs to disk by itself when the application quits; in this stub
        /// the file changes only when Save is called.
        /// </summary>
        public static void Save()
        {
            var text = new StringBuilder();
            foreach (var pair in Prefs)
            {
                string type, value;
                if (pair.Value is int i) { type = "i"; value = i.ToString(CultureInfo.InvariantCulture); }
                else { type = "f"; value = ((float)pair.Value).ToString("R", CultureInfo.InvariantCulture); }
                text.Append(type).Append('\t').Append(Escape(pair.Key)).Append('\t').Append(Escape(value)).Append('\n');
            }
            string path = FilePath;
            string dir = Path.GetDirectoryName(Path.GetFullPath(path));
            if (!string.IsNullOrEmpty(dir)) Directory.CreateDirectory(dir);
            File.WriteAllText(path, text.ToString());
        }

        static Dictionary<string, object> Load()
        {
            var loaded = new Dictionary<string, object>();
            string path = FilePath;
            if (!File.Exists(path)) return loaded;
            foreach (string line in File.ReadAllLines(path))
            {
                string[] parts = line.Split('\t');
                if (parts.Length != 3) continue;
                string key = Unescape(parts[1]), value = Unescape(parts[2]);
                switch (parts[0])
                {
                    case "i": loaded[key] = int.Parse(value, CultureInfo.InvariantCulture); break;
                    case "f": loaded[key] = float.Parse(value, CultureInfo.InvariantCulture); break;
                }
            }
            return loaded;
        }

        static string Escape(string s)
        {
            return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
        }

        static string Unescape(string s)
        {
            var result = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                char c = s[i];
                if (c != '\\' || i + 1 == s.Length) { result.Append(c); continue; }
                char n = s[++i];
                result.Append(n == 't' ? '\t' : n == 'n' ? '\n' : n == 'r' ? '\r' : n);
            }
            return result.ToString();
        }
    }
}
