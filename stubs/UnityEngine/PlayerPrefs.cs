// Stand-in for the Unity engine (UnityEngine.PlayerPrefs): not Unity's code; a plain deterministic replacement.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
    /// <summary>
    /// Int, float and string values by key. Persisted to the file given to EngineHost.Reset (rewritten on every
    /// change); no file means an in-memory store. File: one entry a line, "i|f|s TAB key TAB value", UTF-8, with
    /// backslash, tab, CR and LF escaped as \\ \t \r \n.
    /// </summary>
    public static class PlayerPrefs
    {
        /// <summary>
        /// Keeps every value in one in-memory store that Load refills from the file. SetInt and
        /// SetString each rewrite the whole file through Save, unlike Unity, which writes to disk
        /// only on Save or when the application quits.
        /// </summary>
        static readonly OrderedDictionary<string, object> store = new OrderedDictionary<string, object>();
        static string file;

        internal static IReadOnlyDictionary<string, object> Snapshot()
        {
            var copy = new OrderedDictionary<string, object>();
            foreach (var kv in store) copy.Add(kv.Key, kv.Value);
            return copy;
        }

        internal static void Load(string path)
        {
            store.Clear();
            file = path;
            if (path == null || !File.Exists(path)) return;
            foreach (var line in File.ReadAllLines(path, Encoding.UTF8))
            {
                var parts = line.Split('\t');
                if (parts.Length != 3) continue;
                var key = Unescape(parts[1]);
                var text = Unescape(parts[2]);
                switch (parts[0])
                {
                    case "i": store[key] = int.Parse(text, CultureInfo.InvariantCulture); break;
                    case "f": store[key] = float.Parse(text, CultureInfo.InvariantCulture); break;
                    case "s": store[key] = text; break;
                }
            }
        }

        public static void SetInt(string key, int value) { store[key] = value; Save(); }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return store.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        }

        public static float GetFloat(string key, float defaultValue = 0f)
        {
            return store.TryGetValue(key, out var v) && v is float f ? f : defaultValue;
        }

        public static void SetString(string key, string value) { store[key] = value ?? ""; Save(); }

        public static string GetString(string key, string defaultValue = "")
        {
            return store.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
        }

        public static bool HasKey(string key) { return store.ContainsKey(key); }

        public static void Save()
        {
            if (file == null) return;
            var sb = new StringBuilder();
            foreach (var kv in store)
            {
                string kind, text;
                if (kv.Value is int i) { kind = "i"; text = i.ToString(CultureInfo.InvariantCulture); }
                else if (kv.Value is float f) { kind = "f"; text = f.ToString("R", CultureInfo.InvariantCulture); }
                else { kind = "s"; text = (string)kv.Value; }
                sb.Append(kind).Append('\t').Append(Escape(kv.Key)).Append('\t').Append(Escape(text)).Append('\n');
            }
            var dir = Path.GetDirectoryName(Path.GetFullPath(file));
            if (!string.IsNullOrEmpty(dir)) Directory.CreateDirectory(dir);
            File.WriteAllText(file, sb.ToString(), new UTF8Encoding(false));
        }

        static string Escape(string s)
        {
            return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\r", "\\r").Replace("\n", "\\n");
        }

        static string Unescape(string s)
        {
            var sb = new StringBuilder(s.Length);
            for (int i = 0; i < s.Length; i++)
            {
                char c = s[i];
                if (c == '\\' && i + 1 < s.Length)
                {
                    char n = s[++i];
                    sb.Append(n == 't' ? '\t' : n == 'r' ? '\r' : n == 'n' ? '\n' : n);
                }
                else
                {
                    sb.Append(c);
                }
            }
            return sb.ToString();
        }
    }
}
