// Stand-in for UnityEngine.PlayerPrefs: string and int keys kept in prefs.json under Application.persistentDataPath.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>
    /// Values are cached per data folder. Unity writes on Save or at quit, but here every
    /// SetString, SetInt and successful DeleteKey rewrites the whole file at once.
    /// </summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, object> prefs;
        static string file;

        // Re-read whenever the data folder changes (tests point GAME_DATA_PATH elsewhere).
        static Dictionary<string, object> Prefs
        {
            get
            {
                var path = Path.Combine(Application.persistentDataPath, "prefs.json");
                if (prefs != null && path == file) return prefs;
                file = path;
                prefs = new Dictionary<string, object>();
                if (File.Exists(path))
                    foreach (var p in JsonDocument.Parse(File.ReadAllText(path)).RootElement.EnumerateObject())
                        prefs[p.Name] = p.Value.ValueKind == JsonValueKind.Number ? p.Value.GetInt32() : (object)p.Value.GetString();
                return prefs;
            }
        }

        public static string GetString(string key) => GetString(key, "");
        public static string GetString(string key, string defaultValue) => Prefs.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
        public static int GetInt(string key) => GetInt(key, 0);
        public static int GetInt(string key, int defaultValue) => Prefs.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        public static bool HasKey(string key) => Prefs.ContainsKey(key);
        public static void SetString(string key, string value) { Prefs[key] = value ?? ""; Save(); }
        public static void SetInt(string key, int value) { Prefs[key] = value; Save(); }
        public static void DeleteKey(string key) { if (Prefs.Remove(key)) Save(); }
        public static void Save() { var p = Prefs; File.WriteAllText(file, JsonSerializer.Serialize(p)); }

        internal static void Forget() => prefs = null;
    }
}
