// Stand-in for UnityEngine.Application: persistentDataPath from GAME_DATA_DIR, the build's version (a demo
// build), OpenURL and Quit printed (Quit ends the host).
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform { WindowsPlayer, OSXPlayer, LinuxPlayer, WindowsEditor }
    public enum SystemLanguage { English, French, German, Spanish, Italian, Portuguese, Russian, Japanese, Korean, Chinese, ChineseSimplified, ChineseTraditional, Turkish, Polish, Dutch, Unknown }

    public static class Application
    {
        /// <summary>The version this build was made with: a demo build.</summary>
        public const string BuildVersion = "0.9.3-demo";
        static string s_Version = BuildVersion;

        public static string version { get { return s_Version; } }
        public static string productName { get { return "Game"; } }
        public static string companyName { get { return "Studio"; } }
        public static bool isEditor { get { return false; } }
        public static bool isPlaying { get { return true; } }
        public static bool isFocused { get { return true; } }
        public static bool runInBackground { get; set; }
        public static int targetFrameRate { get; set; } = -1;
        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
        public static SystemLanguage systemLanguage { get { return SystemLanguage.English; } }

        public static string persistentDataPath
        {
            get
            {
                string dir = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
                if (string.IsNullOrEmpty(dir)) dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".beach-game");
                Directory.CreateDirectory(dir);
                return dir;
            }
        }
        public static string dataPath { get { return AppContext.BaseDirectory; } }
        public static string streamingAssetsPath { get { return Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); } }

        /// <summary>The addresses OpenURL was asked to open, in order.</summary>
        public static readonly List<string> OpenedUrls = new List<string>();
        public static bool QuitRequested { get; private set; }
        public static event Action quitting;

        public static void OpenURL(string url)
        {
            OpenedUrls.Add(url);
            Console.WriteLine("[OpenURL] " + url);
        }
        public static void Quit()
        {
            Console.WriteLine("[Quit]");
            QuitRequested = true;
            quitting?.Invoke();
        }

        /// <summary>For a test's own call only: runs the game as another build (e.g. the full game).</summary>
        public static void SetVersionForTest(string v) { s_Version = v; }
        internal static void Reset() { s_Version = BuildVersion; QuitRequested = false; OpenedUrls.Clear(); }
    }
}
