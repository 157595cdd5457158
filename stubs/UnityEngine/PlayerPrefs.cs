// Stand-in for UnityEngine.PlayerPrefs: typed key/values kept in one file under persistentDataPath.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static Dictionary<string, object> values;
        static string loadedFrom;
        internal static string FilePath { get { return Path.Combine(EngineHost.PersistentDataPath, "PlayerPrefs.txt"); } }

        static Dictionary<string, object> Values()
        {
            if (values != null && loadedFrom == FilePath) return values;
            values = new Dictionary<string, object>();
            loadedFrom = FilePath;
            if (File.Exists(FilePath))
                foreach (var line in File.ReadAllLines(FilePath, Encoding.UTF8))
                {
                    var p = line.Split('\t');
                    if (p.Length != 3) continue;
                    string k = Unescape(p[1]), v = Unescape(p[2]);
                    values[k] = p[0] == "i" ? int.Parse(v, CultureInfo.InvariantCulture)
                        : p[0] == "f" ? float.Parse(v, CultureInfo.InvariantCulture) : (object)v;
                }
            return values;
        }

        static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }
        static string Unescape(string s)
        {
            var b = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] != '\\' || i + 1 == s.Length) { b.Append(s[i]); continue; }
                char c = s[++i];
                b.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
            }
            return b.ToString();
        }

        /// <summary>
        /// This stub writes the whole file on every set, while Unity keeps changes in memory until
        /// Save is called or the application quits.
        /// </summary>
        static void Set(string key, object v) { Values()[key] = v; Save(); }
        static T Get<T>(string key, T def) { return Values().TryGetValue(key, out var v) && v is T t ? t : def; }

        public static void SetInt(string key, int value) { Set(key, value); }
        public static void SetFloat(string key, float value) { Set(key, value); }
        public static void SetString(string key, string value) { Set(key, value ?? ""); }
        public static int GetInt(string key, int defaultValue = 0) { return Get(key, defaultValue); }
        public static float GetFloat(string key, float defaultValue = 0f) { return Get(key, defaultValue); }
        public static string GetString(string key, string defaultValue = "") { return Get(key, defaultValue); }
        public static bool HasKey(string key) { return Values().ContainsKey(key); }
        public static void DeleteKey(string key) { if (Values().Remove(key)) Save(); }
        public static void DeleteAll() { Values().Clear(); Save(); }

        public static void Save()
        {
            var b = new StringBuilder();
            foreach (var e in Values())
            {
                string t = e.Value is int ? "i" : e.Value is float ? "f" : "s";
                string v = e.Value is float f ? f.ToString("R", CultureInfo.InvariantCulture) : System.Convert.ToString(e.Value, CultureInfo.InvariantCulture);
                b.Append(t).Append('\t').Append(Escape(e.Key)).Append('\t').Append(Escape(v)).Append('\n');
            }
            Directory.CreateDirectory(EngineHost.PersistentDataPath);
            File.WriteAllText(FilePath, b.ToString(), new UTF8Encoding(false));
        }

        internal static void Clear()
        {
            values = new Dictionary<string, object>();
            loadedFrom = FilePath;
            if (File.Exists(FilePath)) File.Delete(FilePath);
        }
    }
}
