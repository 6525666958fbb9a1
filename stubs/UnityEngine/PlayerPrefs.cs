// Stand-in for Unity's PlayerPrefs: ints, floats and strings kept in a JSON file named by the PLAYERPREFS_FILE setting.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        private class Store
        {
            public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, float> floats { get; set; } = new Dictionary<string, float>();
            public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
        }

        private static Store store;

        internal static string FilePath => UnityHost.Setting("PLAYERPREFS_FILE", "playerprefs.json");

        private static Store Data
        {
            get
            {
                if (store == null)
                    store = File.Exists(FilePath) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(FilePath)) : new Store();
                return store;
            }
        }

        internal static void Forget() => store = null;

        public static int GetInt(string key, int defaultValue = 0) => Data.ints.TryGetValue(key, out var v) ? v : defaultValue;

        public static float GetFloat(string key, float defaultValue = 0f) => Data.floats.TryGetValue(key, out var v) ? v : defaultValue;

        public static string GetString(string key, string defaultValue = "") => Data.strings.TryGetValue(key, out var v) ? v : defaultValue;

        /// <summary>
        /// Each setter writes the whole file at once, whereas Unity keeps changes in memory until
        /// Save or quit.
        /// </summary>
        public static void SetInt(string key, int value)
        {
            Data.ints[key] = value;
            Save();
        }

        public static void SetFloat(string key, float value)
        {
            Data.floats[key] = value;
            Save();
        }

        public static void SetString(string key, string value)
        {
            Data.strings[key] = value;
            Save();
        }

        public static void DeleteAll()
        {
            store = new Store();
            Save();
        }

        public static void Save() => File.WriteAllText(FilePath, JsonSerializer.Serialize(Data));
    }
}
