// Stand-in for UnityEngine.PlayerPrefs: kept in a JSON file (PlayerPrefs.json) in Application.persistentDataPath.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        [Serializable]
        class Store
        {
            public List<string> keys = new List<string>();
            public List<string> values = new List<string>();
        }

        static Dictionary<string, string> s_Values;
        static string s_Path;

        static Dictionary<string, string> Values
        {
            get
            {
                string path = Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
                if (s_Values != null && s_Path == path) return s_Values;
                s_Path = path;
                s_Values = new Dictionary<string, string>();
                if (File.Exists(path))
                {
                    Store st = JsonUtility.FromJson<Store>(File.ReadAllText(path));
                    for (int i = 0; i < st.keys.Count && i < st.values.Count; i++) s_Values[st.keys[i]] = st.values[i];
                }
                return s_Values;
            }
        }

        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static int GetInt(string key, int defaultValue = 0) { return Values.TryGetValue(key, out string v) && int.TryParse(v, NumberStyles.Integer, CultureInfo.InvariantCulture, out int i) ? i : defaultValue; }
        public static float GetFloat(string key, float defaultValue = 0f) { return Values.TryGetValue(key, out string v) && float.TryParse(v, NumberStyles.Float, CultureInfo.InvariantCulture, out float f) ? f : defaultValue; }
        public static string GetString(string key, string defaultValue = "") { return Values.TryGetValue(key, out string v) ? v : defaultValue; }
        /// <summary>
        /// Every setter, DeleteKey and DeleteAll rewrites the whole file at once; Unity keeps
        /// changes in memory until Save is called or the application quits.
        /// </summary>
        public static void SetInt(string key, int value) { Values[key] = value.ToString(CultureInfo.InvariantCulture); Save(); }
        public static void SetFloat(string key, float value) { Values[key] = value.ToString("R", CultureInfo.InvariantCulture); Save(); }
        public static void SetString(string key, string value) { Values[key] = value; Save(); }
        public static void DeleteKey(string key) { Values.Remove(key); Save(); }
        public static void DeleteAll() { Values.Clear(); Save(); }
        public static void Save()
        {
            Store st = new Store();
            foreach (KeyValuePair<string, string> kv in Values) { st.keys.Add(kv.Key); st.values.Add(kv.Value); }
            File.WriteAllText(s_Path, JsonUtility.ToJson(st));
        }
    }
}
