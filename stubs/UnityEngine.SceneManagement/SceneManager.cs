// Stand-in for UnityEngine.SceneManagement: LoadScene asks the host to build the named scene at the end of the frame;
// build indexes follow the host's build order (Engine.BuildOrder).
using System;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        internal string m_Name;
        public string name { get { return m_Name; } }
        public bool isLoaded { get { return true; } }
        public int buildIndex { get { return Array.IndexOf(Engine.BuildOrder, m_Name); } }
    }

    public static class SceneManager
    {
        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene() { return new Scene { m_Name = Engine.ActiveSceneName }; }
        public static void LoadScene(string sceneName) { Engine.RequestScene(sceneName); }
        public static void LoadScene(string sceneName, LoadSceneMode mode) { Engine.RequestScene(sceneName); }
        public static void LoadScene(int index) { Engine.RequestScene(Engine.BuildOrder[index]); }
        public static AsyncOperation LoadSceneAsync(string sceneName) { Engine.RequestScene(sceneName); return new AsyncOperation(); }

        internal static void RaiseLoaded(string name) { sceneLoaded?.Invoke(new Scene { m_Name = name }, LoadSceneMode.Single); }
    }
}
