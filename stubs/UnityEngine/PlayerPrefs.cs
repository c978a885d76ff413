// Stand-in of Unity's PlayerPrefs (no engine here): kept in memory; Save writes them to the file
// that Load named, and the next run's Load reads them back. Load is the stand-in's own API: the
// host names the file at the start.
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        private static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        private static string file;

        /// <summary>Not Unity's: starts from the values last saved to path (none when it is not there); Save writes there.</summary>
        public static void Load(string path)
        {
            values.Clear();
            file = path;
            if (!File.Exists(path))
                return;
            foreach (string line in File.ReadAllLines(path))
            {
                string[] pair = line.Split('\t');
                values[pair[0]] = int.Parse(pair[1]);
            }
        }

        public static void SetInt(string key, int value) { values[key] = value; }
        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue) { object v; return values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue; }
        public static string GetString(string key) { return GetString(key, string.Empty); }
        public static string GetString(string key, string defaultValue) { object v; return values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue; }
        public static bool HasKey(string key) { return values.ContainsKey(key); }
        public static void DeleteAll() { values.Clear(); }

        public static void Save()
        {
            if (file == null)
                return;
            List<string> lines = new List<string>();
            foreach (KeyValuePair<string, object> pair in values)
                lines.Add(pair.Key + "\t" + pair.Value);
            File.WriteAllLines(file, lines);
        }
    }
}
