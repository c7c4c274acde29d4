// Stand-in for the Unity engine (SceneManager; scenes are built by builders the host registers).
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    /// <summary>
    /// Loads are queued for the host to run at frame end, and Scene values compare by name alone,
    /// so loading one scene twice leaves a single entry in the loaded list, unlike Unity, where
    /// each loaded instance has its own handle.
    /// </summary>
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        internal string m_Name;
        internal int m_Index;
        public string name => m_Name;
        public int buildIndex => m_Name == null ? -1 : m_Index;
        public bool isLoaded => m_Name != null && SceneManager.loaded.Contains(this);
        public bool IsValid() => m_Name != null;
        public int handle => m_Name == null ? 0 : m_Index + 1;
        public static bool operator ==(Scene a, Scene b) => a.m_Name == b.m_Name;
        public static bool operator !=(Scene a, Scene b) => a.m_Name != b.m_Name;
        public override bool Equals(object o) => o is Scene s && s == this;
        public override int GetHashCode() => m_Name?.GetHashCode() ?? 0;
    }

    public static class SceneManager
    {
        internal static readonly List<Scene> loaded = new List<Scene>();
        static Scene active;

        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;
        public static event UnityAction<Scene, Scene> activeSceneChanged;

        public static int sceneCount => loaded.Count;
        public static Scene GetActiveScene() => active;
        public static Scene GetSceneByName(string name) => loaded.FirstOrDefault(s => s.m_Name == name);
        public static bool SetActiveScene(Scene scene)
        {
            if (!scene.isLoaded) return false;
            Scene old = active;
            active = scene;
            if (old != scene) activeSceneChanged?.Invoke(old, scene);
            return true;
        }

        public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single) => LoadSceneAsync(sceneName, mode);
        public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode = LoadSceneMode.Single) => LoadSceneAsync(sceneBuildIndex, mode);
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex, LoadSceneMode mode = LoadSceneMode.Single) =>
            LoadSceneAsync(sceneBuildIndex >= 0 && sceneBuildIndex < EngineHost.scenes.Count ? EngineHost.scenes[sceneBuildIndex].name : "#" + sceneBuildIndex, mode);
        // The load happens at the end of the current frame, as in Unity.
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
        {
            var op = new AsyncOperation();
            EngineHost.pendingLoad = (sceneName, mode, op);
            return op;
        }

        internal static Scene Loaded(string name, int index, LoadSceneMode mode)
        {
            var scene = new Scene { m_Name = name, m_Index = index };
            if (mode == LoadSceneMode.Single) loaded.Clear();
            loaded.Remove(scene);
            loaded.Add(scene);
            if (mode == LoadSceneMode.Single || !active.IsValid())
            {
                Scene old = active;
                active = scene;
                activeSceneChanged?.Invoke(old, scene);
            }
            return scene;
        }

        internal static void FireLoaded(Scene scene, LoadSceneMode mode) => sceneLoaded?.Invoke(scene, mode);

        internal static void Clear()
        {
            loaded.Clear();
            active = default;
        }
    }
}
