// Stand-in for UnityEngine.SceneManagement: the build's scenes, each registered by the host with the
// method that builds its objects, and loaded at the end of the frame.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    public static class SceneManager
    {
        static readonly List<string> names = new List<string>();
        static readonly List<Action> builders = new List<Action>();
        static int pending = -1;
        internal static int current = -1;

        // In build order
        public static void AddScene(string name, Action build)
        {
            names.Add(name);
            builders.Add(build);
        }

        public static Scene GetActiveScene() => new Scene { name = current < 0 ? null : names[current] };

        public static void LoadScene(int sceneBuildIndex) => pending = sceneBuildIndex;

        public static void LoadSceneAsync(string sceneName)
        {
            pending = names.IndexOf(sceneName);
            if (pending < 0) Debug.Log("Scene '" + sceneName + "' is not in the build");
        }

        internal static void LoadPending()
        {
            if (pending < 0) return;
            current = pending;
            pending = -1;
            Engine.Load(builders[current]);
        }

        internal static void Reset()
        {
            names.Clear();
            builders.Clear();
            pending = current = -1;
        }
    }
}
