// The host's assets: the game's data tables (ScriptableObjects) loaded from src/Data/ (one JSON file per asset,
// named Type.json or Type.Name.json), and blank placeholders for the missing art and sound.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace Host
{
    public static class Assets
    {
        static readonly Dictionary<string, ScriptableObject> s_Tables = new Dictionary<string, ScriptableObject>();
        static readonly Dictionary<string, Sprite> s_Sprites = new Dictionary<string, Sprite>();
        static readonly Dictionary<string, AudioClip> s_Clips = new Dictionary<string, AudioClip>();

        public static string DataFolder { get { return Path.Combine(AppContext.BaseDirectory, "Data"); } }

        /// <summary>Loads the tables afresh and forgets the placeholders made so far, as a new start of the player.</summary>
        public static void Load()
        {
            s_Tables.Clear();
            s_Sprites.Clear();
            s_Clips.Clear();
            foreach (string file in Directory.GetFiles(DataFolder, "*.json").OrderBy(f => f))
            {
                string name = Path.GetFileNameWithoutExtension(file);
                string typeName = name.Split('.')[0];
                Type type = typeof(GameManagerTB).Assembly.GetType(typeName);
                if (type == null) throw new InvalidDataException("no table type " + typeName + " for " + file);
                ScriptableObject table = ScriptableObject.CreateInstance(type);
                table.name = name;
                JsonUtility.FromJsonOverwrite(File.ReadAllText(file), table);
                s_Tables[name] = table;
            }
        }

        /// <summary>The table asset of that type (and name, where there are several).</summary>
        public static T Table<T>(string name = null) where T : ScriptableObject
        {
            return (T)s_Tables[name == null ? typeof(T).Name : typeof(T).Name + "." + name];
        }

        /// <summary>Runs the table's context-menu item of that name, as the editor's inspector does; false when the table
        /// or the item is missing.</summary>
        public static bool RunContextMenu(string table, string item)
        {
            if (!s_Tables.TryGetValue(table, out ScriptableObject asset)) return false;
            MethodInfo method = asset.GetType().GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance)
                .FirstOrDefault(m => m.GetCustomAttributes<ContextMenu>().Any(a => a.menuItem == item));
            if (method == null) return false;
            method.Invoke(asset, null);
            return true;
        }

        /// <summary>A blank placeholder sprite with that name (the art is missing), as large as the object that shows
        /// it first (Unity's default UI size when none is given).</summary>
        public static Sprite Sprite(string name, float width = 100f, float height = 100f)
        {
            if (s_Sprites.TryGetValue(name, out Sprite s)) return s;
            s = UnityEngine.Sprite.Placeholder(name, Math.Max(1, (int)width), Math.Max(1, (int)height));
            return s_Sprites[name] = s;
        }

        /// <summary>A silent placeholder clip with that name and length in seconds.</summary>
        public static AudioClip Clip(string name, float seconds = 1f)
        {
            if (s_Clips.TryGetValue(name, out AudioClip c)) return c;
            c = AudioClip.Create(name, (int)(seconds * 44100), 1, 44100, false);
            return s_Clips[name] = c;
        }
    }
}
