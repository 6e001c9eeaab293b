// Stand-in for Unity: UnityEngine.SceneManagement. Scenes are StandIn.Scenes builders; a load happens in the next frame.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    /// <summary>
    /// Only Single is defined in this stub, so no additive load can be asked for; Unity's
    /// LoadSceneMode also has Additive.
    /// </summary>
    public enum LoadSceneMode { Single }

    public struct Scene
    {
        internal string m_Name;
        internal int m_Index;
        public string name => m_Name ?? "";
        // The scene's place in StandIn.Scenes; -1 when not registered (as for a scene from an asset bundle).
        public int buildIndex => m_Index;
    }

    public static class SceneManager
    {
        static Scene active = new Scene { m_Name = "", m_Index = -1 };
        static string pending;
        static readonly List<AsyncOperation> pendingOps = new List<AsyncOperation>();

        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene() => active;
        public static void LoadScene(string n) => Request(n);
        public static void LoadScene(int i, LoadSceneMode m)
        {
            if (i < 0 || i >= StandIn.Scenes.Count) { Debug.LogError($"Scene with build index {i} couldn't be loaded."); return; }
            Request(StandIn.Scenes.Keys.ElementAt(i));
        }
        public static AsyncOperation LoadSceneAsync(string n) => Request(n);

        static AsyncOperation Request(string n)
        {
            pending = n ?? "";
            var op = new AsyncOperation();
            pendingOps.Add(op);
            return op;
        }

        // Step 2 of the frame: unload the old scene's roots (DontDestroyOnLoad and DontSave ones stay), build the new one.
        internal static void ProcessPending()
        {
            if (pending == null) return;
            string n = pending;
            pending = null;
            var ops = pendingOps.ToArray();
            pendingOps.Clear();
            foreach (var r in World.roots.ToArray())
                if (!r.destroyed && !r.dormantRoot && !r.keep && (r.hideFlags & HideFlags.DontSave) == 0) World.DestroyNow(r);
            active = new Scene { m_Name = n, m_Index = StandIn.Scenes.Keys.ToList().IndexOf(n) };
            if (StandIn.Scenes.TryGetValue(n, out var build)) build?.Invoke();
            StandIn.LoadedScenes.Add(n);
            foreach (var op in ops) op.Complete();
            var h = sceneLoaded;
            if (h != null)
                foreach (UnityAction<Scene, LoadSceneMode> d in h.GetInvocationList()) World.Call(() => d(active, LoadSceneMode.Single));
        }

        internal static void ResetState()
        {
            active = new Scene { m_Name = "", m_Index = -1 };
            pending = null;
            pendingOps.Clear();
            sceneLoaded = null;
        }
    }
}
