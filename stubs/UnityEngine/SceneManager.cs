// Stand-in for Unity's scene loading (UnityEngine.SceneManagement), scenes built by host-registered builders; not Unity's code.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single }

    public struct Scene
    {
        public string name { get; internal set; }
        public int buildIndex { get; internal set; }
    }

    public static class SceneManager
    {
        static readonly List<(string name, Action build)> builders = new List<(string, Action)>();
        static Scene active = new Scene { name = "", buildIndex = -1 };

        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        /// <summary>The host's builder for a scene; its build index is the registration order.</summary>
        public static void Register(string name, Action build)
        {
            int i = builders.FindIndex(b => b.name == name);
            if (i >= 0) builders[i] = (name, build); else builders.Add((name, build));
        }

        public static Scene GetActiveScene() { return active; }

        public static void LoadScene(string sceneName) { Load(builders.FindIndex(b => b.name == sceneName), sceneName); }
        public static void LoadScene(int sceneBuildIndex) { Load(sceneBuildIndex, "#" + sceneBuildIndex); }

        /// <summary>
        /// This stub clears the old scene and builds the new one at once, inside the LoadScene
        /// call; Unity completes a LoadScene load only in the next frame.
        /// </summary>
        static void Load(int index, string asked)
        {
            if (index < 0 || index >= builders.Count) { Debug.LogError("Scene '" + asked + "' couldn't be loaded: no builder registered for it."); return; }
            foreach (var go in Engine.objects.ToArray())
                if (!go.destroyed && go.transform.parent == null && !go.isPrefab && !go.dontDestroy) Engine.Destroy(go);
            active = new Scene { name = builders[index].name, buildIndex = index };
            builders[index].build();
            sceneLoaded?.Invoke(active, LoadSceneMode.Single);
        }

        internal static void Clear()
        {
            builders.Clear();
            active = new Scene { name = "", buildIndex = -1 };
            if (sceneLoaded != null)
                foreach (var d in sceneLoaded.GetInvocationList().Where(d => d.Target != null)) sceneLoaded -= (UnityAction<Scene, LoadSceneMode>)d;
        }
    }
}
