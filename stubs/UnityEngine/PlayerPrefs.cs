// Stand-in for the Unity engine: PlayerPrefs, kept in the save file the host names.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        // Each value is kept with its type: "i" int, "f" float, "s" string.
        private static Dictionary<string, string[]> g_Values = new Dictionary<string, string[]>();
        private static string g_File;
        private static bool g_Dirty;

        internal static void Open(string file)
        {
            g_File = file;
            g_Dirty = false;
            g_Values = file != null && File.Exists(file)
                ? JsonSerializer.Deserialize<Dictionary<string, string[]>>(File.ReadAllText(file))
                : new Dictionary<string, string[]>();
        }

        internal static void Flush()
        {
            if (g_Dirty)
            {
                // Changes reach the file at the end of any frame that made them, through
                // Player.Frame, while Unity writes them to disk only on Save or when the
                // application quits.
                Save();
            }
        }

        public static void Save()
        {
            g_Dirty = false;
            if (g_File != null)
            {
                File.WriteAllText(g_File, JsonSerializer.Serialize(g_Values));
            }
        }

        private static void Set(string key, string type, string value)
        {
            g_Values[key] = new[] { type, value };
            g_Dirty = true;
        }

        private static string Get(string key, string type)
        {
            return g_Values.TryGetValue(key, out string[] v) && v[0] == type ? v[1] : null;
        }

        public static bool HasKey(string key)
        {
            return g_Values.ContainsKey(key);
        }

        public static void SetInt(string key, int value)
        {
            Set(key, "i", value.ToString(CultureInfo.InvariantCulture));
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            string v = Get(key, "i");
            return v == null ? defaultValue : int.Parse(v, CultureInfo.InvariantCulture);
        }

        public static void SetFloat(string key, float value)
        {
            Set(key, "f", value.ToString("R", CultureInfo.InvariantCulture));
        }

        public static float GetFloat(string key, float defaultValue = 0f)
        {
            string v = Get(key, "f");
            return v == null ? defaultValue : float.Parse(v, CultureInfo.InvariantCulture);
        }

        public static void SetString(string key, string value)
        {
            Set(key, "s", value);
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return Get(key, "s") ?? defaultValue;
        }
    }
}
