// Stand-in for the Unity engine (UnityEngine.SceneManagement): scenes are built by builders that the host registers with StandIn.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        internal Scene(string name) { this.name = name; }
        public string name { get; private set; }
    }

    public static class SceneManager
    {
        internal static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        internal static string active = "";

        public static Scene GetActiveScene() { return new Scene(active); }

        // Destroys every root object not marked DontDestroyOnLoad, then builds the named scene.
        public static void LoadScene(string sceneName)
        {
            Action build;
            if (sceneName == null || !builders.TryGetValue(sceneName, out build))
            {
                Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings (no builder registered with StandIn.RegisterScene).");
                return;
            }
            foreach (GameObject go in GameObject.all.ToArray())
                if (go && go.transform.parent == null && !go.keepOnLoad) Object.DestroyImmediate(go);
            active = sceneName;
            build();
        }
    }
}
