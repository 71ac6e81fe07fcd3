// The host's side of the engine: what Unity's player does. It loads the data tables, builds the scenes
// (Scenes), runs the frame loop and hands the player's commands to the game as mouse and keys.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;

namespace Host
{
    public class GameHost
    {
        readonly TextWriter m_Out;

        public bool Quit { get { return Application.QuitRequested; } }

        GameHost(TextWriter output) { m_Out = output; }

        /// <summary>Starts the game as the player does: a fresh engine, the data, then the "MainMenu" scene.</summary>
        public static GameHost Start(TextWriter output)
        {
            GameHost host = new GameHost(output);
            Debug.Sink = line => host.m_Out.WriteLine(line);
            Engine.Reset();
            Assets.Load();
            Engine.SceneBuilder = Scenes.Build;
            Engine.BuildOrder = Scenes.BuildOrder;
            Engine.LoadSceneNow("MainMenu");
            host.Frames(2);
            return host;
        }

        public void Frames(int count)
        {
            for (int i = 0; i < count && !Quit; i++) Engine.Frame();
        }

        public void Wait(float seconds)
        {
            // Game time: at timeScale 0 the frames still run, for the unscaled timers.
            Frames(Math.Max(1, (int)Math.Ceiling(seconds * 60f)));
        }

        /// <summary>Runs one command line (see the README); returns false for an unknown command or PATH.</summary>
        public bool Run(string line)
        {
            string[] words = Split(line);
            if (words.Length == 0) return true;
            switch (words[0])
            {
                case "click": return WithTarget(words, 2, t => { Pointer.Click(this, t); });
                case "hold": return WithTarget(words, 3, t => { Pointer.Hold(this, t, Seconds(words[2])); });
                case "drag":
                    if (words.Length < 3) return Error("usage: drag PATH TARGET [S] [K...]");
                    GameObject to = Resolve(words[2]);
                    if (to == null) return Error("no object at " + words[2]);
                    float rest = 0f;
                    int first = words.Length > 3 && float.TryParse(words[3], NumberStyles.Float, CultureInfo.InvariantCulture, out rest) ? 4 : 3;
                    List<KeyCode> held = Keys(words, first);
                    if (held == null) return false;
                    return WithTarget(words, 3, t => { Pointer.Drag(this, t, to, rest, held); });
                case "move": return WithTarget(words, 2, t => { Pointer.MoveTo(this, t); });
                case "key":
                    if (words.Length < 2) return Error("usage: key K [K...]");
                    List<KeyCode> keys = Keys(words, 1);
                    if (keys == null) return false;
                    Pointer.Keys(this, keys);
                    return true;
                case "wheel":
                    if (words.Length < 2 || !int.TryParse(words[1], out int notches)) return Error("usage: wheel N");
                    Pointer.Wheel(this, notches);
                    return true;
                case "wait":
                    if (words.Length < 2) return Error("usage: wait S");
                    Wait(Seconds(words[1]));
                    return true;
                case "show":
                    if (words.Length < 2) { m_Out.Write(ScreenPrinter.Screen()); return true; }
                    GameObject target = Resolve(words[1]);
                    if (target == null) return Error("no object at " + words[1]);
                    m_Out.Write(ScreenPrinter.Print(target));
                    return true;
                default:
                    return Error("unknown command " + words[0]);
            }
        }

        bool WithTarget(string[] words, int count, Action<GameObject> act)
        {
            if (words.Length < count) return Error("usage: " + words[0] + (count == 3 ? " PATH S" : " PATH"));
            GameObject target = Resolve(words[1]);
            if (target == null) return Error("no object at " + words[1]);
            act(target);
            return true;
        }

        /// <summary>The key names from words[first] on; null (after the error line) at an unknown one.</summary>
        List<KeyCode> Keys(string[] words, int first)
        {
            List<KeyCode> keys = new List<KeyCode>();
            foreach (string k in words.Skip(first))
            {
                if (!Enum.TryParse(k, true, out KeyCode code)) { Error("unknown key " + k); return null; }
                keys.Add(code);
            }
            return keys;
        }

        bool Error(string message)
        {
            m_Out.WriteLine("error: " + message);
            return false;
        }

        static float Seconds(string s)
        {
            return float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out float f) ? f : 0f;
        }

        /// <summary>The words of a line, split on blanks; a word in double quotes may hold blanks.</summary>
        static string[] Split(string line)
        {
            List<string> words = new List<string>();
            StringBuilder word = null;
            bool quoted = false;
            foreach (char c in line)
            {
                if (c == '"') { quoted = !quoted; word = word ?? new StringBuilder(); }
                else if (char.IsWhiteSpace(c) && !quoted) { if (word != null) words.Add(word.ToString()); word = null; }
                else (word = word ?? new StringBuilder()).Append(c);
            }
            if (word != null) words.Add(word.ToString());
            return words.ToArray();
        }

        /// <summary>An active object by a path of names from a root; "Name#2" is the second sibling of that name.</summary>
        public static GameObject Resolve(string path)
        {
            string[] parts = path.Trim('/').Split('/');
            IEnumerable<Transform> level = Engine.Roots().Where(g => g.activeInHierarchy).Select(g => g.transform);
            Transform found = null;
            foreach (string part in parts)
            {
                string name = part;
                int index = 1;
                int hash = part.LastIndexOf('#');
                if (hash > 0 && int.TryParse(part.Substring(hash + 1), out int n)) { name = part.Substring(0, hash); index = n; }
                found = level.Where(t => t.gameObject.activeInHierarchy && t.name == name).Skip(index - 1).FirstOrDefault();
                if (found == null) return null;
                level = found.Cast<Transform>();
            }
            return found != null ? found.gameObject : null;
        }
    }
}
