// Stand-in for the Unity engine's PlayerPrefs: values kept in memory; the host may load/save them as a text file (one escaped key=value per line).
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        /// <summary>
        /// Values stay in memory until the host saves them; Unity stores them itself.
        /// </summary>
        static readonly Dictionary<string, string> values = new Dictionary<string, string>();

        public static int GetInt(string key, int defaultValue)
        {
            string v; int i;
            // A string that parses as an int is returned here; Unity returns the default for a key
            // that holds another type.
            return values.TryGetValue(key, out v) && int.TryParse(v, out i) ? i : defaultValue;
        }
        public static void SetInt(string key, int value) { values[key] = value.ToString(); }
        public static string GetString(string key, string defaultValue) { string v; return values.TryGetValue(key, out v) ? v : defaultValue; }
        public static void SetString(string key, string value) { values[key] = value ?? ""; }
        public static void DeleteAll() { values.Clear(); }

        // host side
        public static void LoadFrom(string path)
        {
            values.Clear();
            if (!File.Exists(path)) return;
            foreach (var line in File.ReadAllLines(path, Encoding.UTF8))
            {
                int eq = line.IndexOf('=');
                if (eq > 0) values[Unescape(line.Substring(0, eq))] = Unescape(line.Substring(eq + 1));
            }
        }
        public static void SaveTo(string path)
        {
            var sb = new StringBuilder();
            foreach (var kv in values) sb.Append(Escape(kv.Key)).Append('=').Append(Escape(kv.Value)).Append('\n');
            File.WriteAllText(path, sb.ToString(), Encoding.UTF8);
        }
        static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\n", "\\n").Replace("\r", "\\r").Replace("=", "\\e"); }
        static string Unescape(string s)
        {
            var sb = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] != '\\' || i + 1 >= s.Length) { sb.Append(s[i]); continue; }
                char c = s[++i];
                sb.Append(c == 'n' ? '\n' : c == 'r' ? '\r' : c == 'e' ? '=' : c);
            }
            return sb.ToString();
        }
    }
}
