// Stand-in for Unity's PlayerPrefs: ints and strings kept in PlayerPrefs.txt in the folder the
// program runs in, one "kind<TAB>key<TAB>value" line each, written on every change.
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        private const string FileName = "PlayerPrefs.txt";
        private static Dictionary<string, string> values;

        private static Dictionary<string, string> Values
        {
            get
            {
                if (values != null) return values;
                values = new Dictionary<string, string>();
                if (File.Exists(FileName))
                {
                    foreach (string line in File.ReadAllLines(FileName))
                    {
                        string[] parts = line.Split('\t', 2);
                        if (parts.Length == 2) values[parts[0]] = parts[1];
                    }
                }
                return values;
            }
        }

        public static bool HasKey(string key)
        {
            return Values.ContainsKey(key);
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return Values.TryGetValue(key, out string value) && value.StartsWith("int\t") ? int.Parse(value.Substring(4)) : defaultValue;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return Values.TryGetValue(key, out string value) && value.StartsWith("string\t") ? value.Substring(7) : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Set(key, "int\t" + value);
        }

        public static void SetString(string key, string value)
        {
            Set(key, "string\t" + value);
        }

        public static void DeleteAll()
        {
            Values.Clear();
            // Unity writes its preferences to disk on quit or on Save; this stub rewrites the file
            // on every change, DeleteAll included.
            Save();
        }

        public static void Save()
        {
            List<string> lines = new List<string>();
            foreach (KeyValuePair<string, string> pair in Values) lines.Add(pair.Key + "\t" + pair.Value);
            File.WriteAllLines(FileName, lines);
        }

        private static void Set(string key, string value)
        {
            Values[key] = value;
            Save();
        }
    }
}
