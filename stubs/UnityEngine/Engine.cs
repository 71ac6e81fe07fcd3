// The stand-in engine's core (not a Unity API): the live scene, the lifecycle in Unity's order, the frame
// loop (Start, FixedUpdate, Update, coroutines, Invoke, LateUpdate, end of frame, Destroy), prefab
// templates kept out of the scene, and scene loading through the host's builder.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal static bool BuildingTemplate;
        static bool s_Loading;
        static readonly List<GameObject> s_Roots = new List<GameObject>();
        static readonly List<GameObject> s_LoadingRoots = new List<GameObject>();
        static readonly List<Behaviour> s_Live = new List<Behaviour>();
        static readonly List<Behaviour> s_PendingStart = new List<Behaviour>();
        static readonly HashSet<Behaviour> s_Started = new HashSet<Behaviour>();
        static readonly List<KeyValuePair<Object, float>> s_DestroyQueue = new List<KeyValuePair<Object, float>>();
        static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        static readonly List<InvokeEntry> s_Invokes = new List<InvokeEntry>();
        static readonly Dictionary<string, MethodInfo> s_Methods = new Dictionary<string, MethodInfo>();
        static float s_FixedAccumulator;
        static string s_SceneRequest;

        /// <summary>Builds the scene of that name (the host's part: what Unity loads from scene files).</summary>
        public static Action<string> SceneBuilder;
        /// <summary>The scenes in the build, in build order: a scene's build index is its place here.</summary>
        public static string[] BuildOrder = new string[0];
        /// <summary>Runs every frame after the scripts' Update (tweens, animation states).</summary>
        public static event Action OnUpdate;
        /// <summary>Runs at each fixed step after FixedUpdate (physics).</summary>
        public static event Action OnFixedStep;
        /// <summary>Runs when a frame begins, before any script (input).</summary>
        public static event Action OnFrameStart;
        /// <summary>Exceptions the scripts threw; Unity logs them and goes on, and so does this engine.</summary>
        /// <summary>Runs when the engine is reset, for the modules to clear their own state.</summary>
        public static event Action OnReset;
        public static readonly List<Exception> Exceptions = new List<Exception>();
        public static string ActiveSceneName { get; private set; } = "";

        // ---- scene ----------------------------------------------------------------------------

        /// <summary>Builds a prefab template: objects made inside are kept out of the scene until instantiated.</summary>
        public static GameObject Template(Func<GameObject> build)
        {
            bool was = BuildingTemplate;
            BuildingTemplate = true;
            try { return build(); }
            finally { BuildingTemplate = was; }
        }

        /// <summary>Loads a scene now: the old one goes (but what DontDestroyOnLoad keeps), the builder makes the
        /// new one with every object in place, then all of it wakes at once, as Unity does after loading.</summary>
        public static void LoadSceneNow(string name)
        {
            foreach (GameObject root in s_Roots.ToArray())
                if (!root.m_DontDestroy) DestroyNow(root);
            ActiveSceneName = name;
            s_Loading = true;
            try { SceneBuilder?.Invoke(name); }
            finally { s_Loading = false; }
            GameObject[] loaded = s_LoadingRoots.ToArray();
            s_LoadingRoots.Clear();
            foreach (GameObject root in loaded)
            {
                if (root.m_Destroyed) continue;
                root.m_InScene = true;
                s_Roots.Add(root);
                if (root.activeInHierarchy) Activate(root);
            }
            SceneManagement.SceneManager.RaiseLoaded(name);
        }
        internal static void RequestScene(string name) { s_SceneRequest = name; }

        internal static void AddRoot(GameObject go)
        {
            if (s_Loading) { s_LoadingRoots.Add(go); return; }
            go.m_InScene = true;
            s_Roots.Add(go);
        }
        internal static void RemoveRoot(GameObject go) { s_Roots.Remove(go); s_LoadingRoots.Remove(go); }
        internal static void InsertRoot(GameObject go, int index)
        {
            if (s_Loading && !go.m_InScene) { s_LoadingRoots.Add(go); return; }
            go.m_InScene = true;
            s_Roots.Insert(Math.Max(0, Math.Min(index, s_Roots.Count)), go);
        }
        internal static List<GameObject> RootList(GameObject go) { return go.m_InScene ? s_Roots : s_LoadingRoots; }

        public static IEnumerable<GameObject> Roots() { return s_Roots.ToArray(); }
        internal static IEnumerable<GameObject> AllActive() { return s_Roots.ToArray().SelectMany(r => r.Hierarchy(false)); }
        internal static IEnumerable<Object> FindObjects(Type type, bool includeInactive)
        {
            foreach (GameObject g in s_Roots.ToArray().SelectMany(r => r.Hierarchy(includeInactive)))
            {
                if (type.IsInstanceOfType(g)) yield return g;
                foreach (Component c in g.m_Components.ToArray())
                    if (!c.m_Destroyed && type.IsInstanceOfType(c)) yield return c;
            }
        }

        // ---- lifecycle ------------------------------------------------------------------------

        internal static void Activate(GameObject go)
        {
            foreach (GameObject g in go.Hierarchy(false).ToList())
                foreach (Component c in g.m_Components.ToArray())
                    if (g.activeInHierarchy && !c.m_Destroyed) AwakeAndEnable(c);
        }

        internal static void AwakeAndEnable(Component c)
        {
            if (!(c is Behaviour b)) return;
            if (!b.m_Awoken)
            {
                b.m_Awoken = true;
                s_Live.Add(b);
                if (b is MonoBehaviour) CallMessage(b, "Awake", null);
            }
            if (b.m_Enabled && !b.m_EnabledCalled && !b.m_Destroyed && b.gameObject.activeInHierarchy) Enable(b);
        }

        static void Enable(Behaviour b)
        {
            b.m_EnabledCalled = true;
            if (!s_Started.Contains(b) && !s_PendingStart.Contains(b)) s_PendingStart.Add(b);
            if (b is MonoBehaviour) CallMessage(b, "OnEnable", null);
            else (b as IEngineBehaviour)?.OnEngineEnable();
        }

        static void Disable(Behaviour b)
        {
            b.m_EnabledCalled = false;
            if (b is MonoBehaviour) CallMessage(b, "OnDisable", null);
            else (b as IEngineBehaviour)?.OnEngineDisable();
        }

        internal static void Deactivate(GameObject go)
        {
            foreach (GameObject g in go.Hierarchy(true).ToList())
            {
                foreach (Component c in g.m_Components.ToArray())
                    if (c is Behaviour b && b.m_EnabledCalled) Disable(b);
                s_Coroutines.RemoveAll(co => co.m_Owner.gameObject == g);
            }
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (b.m_Destroyed || !b.gameObject.activeInHierarchy) return;
            if (b.m_Enabled && !b.m_EnabledCalled) { if (!b.m_Awoken) AwakeAndEnable(b); else Enable(b); }
            else if (!b.m_Enabled && b.m_EnabledCalled) Disable(b);
        }

        internal static void ReplaceTransform(GameObject go)
        {
            Transform old = go.transform;
            RectTransform rt = new RectTransform();
            rt.m_GameObject = go;
            rt.CopyFrom(old);
            go.m_Components[0] = rt;
        }

        // ---- destroy --------------------------------------------------------------------------

        internal static void ScheduleDestroy(Object obj, float t)
        {
            s_DestroyQueue.Add(new KeyValuePair<Object, float>(obj, Time.time + Math.Max(0f, t)));
        }

        public static void DestroyNow(Object obj)
        {
            if (obj.m_Destroyed) return;
            if (obj is GameObject go)
            {
                if (go.activeInHierarchy) Deactivate(go);
                foreach (GameObject g in go.Hierarchy(true).Reverse().ToList())
                {
                    foreach (Component c in g.m_Components.ToArray())
                        if (c is Behaviour b && b.m_Awoken && b is MonoBehaviour) CallMessage(b, "OnDestroy", null);
                    foreach (Component c in g.m_Components) Forget(c);
                    g.m_Destroyed = true;
                }
                Transform p = go.transform.parent;
                if (p != null) p.m_Children.Remove(go.transform);
                else RemoveRoot(go);
            }
            else if (obj is Component c)
            {
                // A Transform is skipped silently here, while Unity refuses it and logs an error.
                if (c is Transform) return;
                if (c is Behaviour b)
                {
                    if (b.m_EnabledCalled) Disable(b);
                    if (b.m_Awoken && b is MonoBehaviour) CallMessage(b, "OnDestroy", null);
                }
                Forget(c);
                c.m_GameObject.m_Components.Remove(c);
            }
            else obj.m_Destroyed = true;
        }

        static void Forget(Component c)
        {
            c.m_Destroyed = true;
            if (c is Behaviour b)
            {
                s_Live.Remove(b);
                s_PendingStart.Remove(b);
                s_Started.Remove(b);
                s_Coroutines.RemoveAll(co => co.m_Owner == b);
                s_Invokes.RemoveAll(i => i.Owner == b);
                (b as IEngineBehaviour)?.OnEngineDestroy();
            }
        }

        // ---- the frame loop -------------------------------------------------------------------

        /// <summary>Runs one frame of 1/60 s of game time.</summary>
        public static void Frame()
        {
            // Every frame advances game time by exactly 1/60 s here, while Unity's frame time
            // follows the real clock.
            Time.Advance(1f / 60f);
            OnFrameStart?.Invoke();
            RunStarts();
            s_FixedAccumulator += Time.deltaTime;
            while (Time.timeScale > 0f && s_FixedAccumulator >= Time.fixedDeltaTime)
            {
                s_FixedAccumulator -= Time.fixedDeltaTime;
                Time.fixedTime += Time.fixedDeltaTime;
                ForEachLive("FixedUpdate");
                OnFixedStep?.Invoke();
                ResumeCoroutines(typeof(WaitForFixedUpdate));
            }
            RunStarts();
            ForEachLive("Update");
            ResumeCoroutines(null);
            RunInvokes();
            OnUpdate?.Invoke();
            ForEachLive("LateUpdate");
            GUI.BeginFrame();
            // OnGUI runs once per frame here, while Unity calls it once for each GUI event, with
            // layout and repaint at least.
            ForEachLive("OnGUI");
            ResumeCoroutines(typeof(WaitForEndOfFrame));
            for (int i = 0; i < s_DestroyQueue.Count; i++)
            {
                KeyValuePair<Object, float> d = s_DestroyQueue[i];
                if (d.Value > Time.time) continue;
                s_DestroyQueue.RemoveAt(i--);
                DestroyNow(d.Key);
            }
            if (s_SceneRequest != null)
            {
                string name = s_SceneRequest;
                s_SceneRequest = null;
                LoadSceneNow(name);
            }
        }

        static void RunStarts()
        {
            while (true)
            {
                s_PendingStart.RemoveAll(b => b.m_Destroyed);
                List<Behaviour> ready = s_PendingStart.Where(b => b.isActiveAndEnabled).ToList();
                if (ready.Count == 0) return;
                foreach (Behaviour b in ready)
                {
                    if (!s_PendingStart.Remove(b)) continue;
                    if (b.m_Destroyed) continue;
                    if (!b.isActiveAndEnabled) { s_PendingStart.Add(b); continue; }
                    s_Started.Add(b);
                    if (b is MonoBehaviour) CallMessage(b, "Start", null);
                }
            }
        }

        static void ForEachLive(string message)
        {
            foreach (Behaviour b in s_Live.ToArray())
                if (b is MonoBehaviour && !b.m_Destroyed && s_Started.Contains(b) && b.isActiveAndEnabled)
                    CallMessage(b, message, null);
        }

        // ---- messages -------------------------------------------------------------------------

        internal static MethodInfo FindMethod(Type type, string name)
        {
            string key = type.FullName + ":" + name;
            if (s_Methods.TryGetValue(key, out MethodInfo found)) return found;
            MethodInfo m = null;
            for (Type t = type; t != null && m == null && t != typeof(MonoBehaviour); t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                     .Where(x => x.Name == name && x.GetParameters().Length <= 1).OrderBy(x => x.GetParameters().Length).FirstOrDefault();
            s_Methods[key] = m;
            return m;
        }

        /// <summary>Calls a Unity message (Awake, Update, OnTriggerEnter2D...) if the script has it; a returned
        /// IEnumerator runs as a coroutine; an exception is logged and the frame goes on.</summary>
        public static void CallMessage(Object target, string name, object arg)
        {
            MethodInfo m = FindMethod(target.GetType(), name);
            if (m == null) return;
            try
            {
                object r = m.Invoke(target, m.GetParameters().Length == 0 ? null : new[] { arg });
                if (r is IEnumerator e && target is MonoBehaviour mb && mb.gameObject.activeInHierarchy) StartCoroutine(mb, e, name);
            }
            catch (TargetInvocationException e) { Report(e.InnerException); }
        }

        /// <summary>Logs an exception from a script, as Unity does, and keeps it for the tests.</summary>
        public static void Report(Exception e)
        {
            Exceptions.Add(e);
            Debug.LogException(e);
        }

        // ---- coroutines -----------------------------------------------------------------------

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            Coroutine c = new Coroutine { m_Owner = owner, m_Root = routine, m_MethodName = methodName };
            c.m_Stack.Push(routine);
            s_Coroutines.Add(c);
            Step(c);
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> which)
        {
            foreach (Coroutine c in s_Coroutines.Where(c => c.m_Owner == owner && which(c)).ToList())
            {
                c.m_Done = true;
                s_Coroutines.Remove(c);
            }
        }

        // Runs the coroutine to its next yield and notes what it waits for.
        static void Step(Coroutine c)
        {
            while (true)
            {
                IEnumerator top = c.m_Stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Report(e); more = false; c.m_Stack.Clear(); }
                if (c.m_Done) return;
                if (!more)
                {
                    if (c.m_Stack.Count > 0) c.m_Stack.Pop();
                    if (c.m_Stack.Count == 0) { c.m_Done = true; s_Coroutines.Remove(c); return; }
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator nested && !(y is CustomYieldInstruction)) { c.m_Stack.Push(nested); continue; }
                if (y is CustomYieldInstruction custom)
                {
                    if (!custom.keepWaiting) continue;
                }
                c.m_Wait = y;
                c.m_WaitFrame = Time.frameCount;
                if (y is WaitForSeconds w) c.m_WaitUntil = Time.time + w.m_Seconds;
                return;
            }
        }

        static void ResumeCoroutines(Type phase)
        {
            foreach (Coroutine c in s_Coroutines.ToArray())
            {
                if (c.m_Done || c.m_Owner.m_Destroyed) continue;
                object w = c.m_Wait;
                bool ready;
                if (phase == typeof(WaitForEndOfFrame)) ready = w is WaitForEndOfFrame;
                else if (phase == typeof(WaitForFixedUpdate)) ready = w is WaitForFixedUpdate;
                else if (w is WaitForEndOfFrame || w is WaitForFixedUpdate) ready = false;
                else if (w is WaitForSeconds) ready = Time.time >= c.m_WaitUntil;
                else if (w is Coroutine other) ready = other.m_Done;
                else if (w is CustomYieldInstruction custom) ready = !custom.keepWaiting;
                else if (w is AsyncOperation op) ready = op.isDone;
                else ready = c.m_WaitFrame < Time.frameCount;
                if (ready) Step(c);
            }
        }

        // ---- Invoke ---------------------------------------------------------------------------

        class InvokeEntry
        {
            public MonoBehaviour Owner;
            public string Method;
            public float Time;
            public float Repeat;
        }

        internal static void AddInvoke(MonoBehaviour owner, string method, float delay, float repeat)
        {
            s_Invokes.Add(new InvokeEntry { Owner = owner, Method = method, Time = Time.time + delay, Repeat = repeat });
        }
        internal static void CancelInvoke(MonoBehaviour owner, string method) { s_Invokes.RemoveAll(i => i.Owner == owner && (method == null || i.Method == method)); }
        internal static bool IsInvoking(MonoBehaviour owner, string method) { return s_Invokes.Any(i => i.Owner == owner && (method == null || i.Method == method)); }

        static void RunInvokes()
        {
            foreach (InvokeEntry i in s_Invokes.ToArray())
            {
                if (i.Time > Time.time || !s_Invokes.Contains(i)) continue;
                if (i.Repeat > 0f) i.Time += i.Repeat; else s_Invokes.Remove(i);
                if (!i.Owner.m_Destroyed) CallMessage(i.Owner, i.Method, null);
            }
        }

        /// <summary>Forgets everything: a fresh engine (used between tests).</summary>
        public static void Reset()
        {
            foreach (GameObject root in s_Roots.ToArray()) DestroyNow(root);
            s_Roots.Clear(); s_LoadingRoots.Clear(); s_Live.Clear(); s_PendingStart.Clear(); s_Started.Clear();
            s_DestroyQueue.Clear(); s_Coroutines.Clear(); s_Invokes.Clear(); Exceptions.Clear();
            s_SceneRequest = null; s_FixedAccumulator = 0f;
            Time.Reset();
            Application.Reset();
            Input.Reset();
            GUI.BeginFrame();
            OnReset?.Invoke();
        }
    }

    /// <summary>Engine-side behaviours (UI, Spine...) that are told of enable, disable and destroy.</summary>
    public interface IEngineBehaviour
    {
        void OnEngineEnable();
        void OnEngineDisable();
        void OnEngineDestroy();
    }
}
