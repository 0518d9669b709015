// Stand-in for the Unity engine API (not Unity itself): SceneManager, whose scenes are builders the host registers.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        internal Scene(string name, int buildIndex)
        {
            this.name = name;
            this.buildIndex = buildIndex;
        }

        public string name { get; }

        public int buildIndex { get; }
    }

    public static class SceneManager
    {
        private static readonly List<(string name, Action build)> scenes = new List<(string name, Action build)>();
        private static int activeIndex = -1;
        private static int pendingIndex = -1;

        // Host: the build index is the registration order (0, 1, ...).
        public static void Register(string name, Action build)
        {
            scenes.Add((name, build));
        }

        // Inside a frame the load waits for the frame's end; outside one it happens at once.
        public static void LoadScene(int sceneBuildIndex)
        {
            if (sceneBuildIndex < 0 || sceneBuildIndex >= scenes.Count)
            {
                throw new ArgumentException("Scene with build index " + sceneBuildIndex + " is not registered.");
            }
            if (Engine.inFrame || Engine.Building)
            {
                pendingIndex = sceneBuildIndex;
            }
            else
            {
                Load(sceneBuildIndex);
            }
        }

        public static void LoadScene(string sceneName)
        {
            int index = scenes.FindIndex(s => s.name == sceneName);
            if (index < 0)
            {
                throw new ArgumentException("Scene '" + sceneName + "' is not registered.");
            }
            LoadScene(index);
        }

        public static Scene GetActiveScene()
        {
            if (activeIndex < 0)
            {
                return new Scene("", -1);
            }
            return new Scene(scenes[activeIndex].name, activeIndex);
        }

        internal static void LoadPending()
        {
            if (pendingIndex < 0)
            {
                return;
            }
            int index = pendingIndex;
            pendingIndex = -1;
            Load(index);
        }

        // The old scene's objects are destroyed, then the new scene's builder runs as a build.
        private static void Load(int index)
        {
            Engine.UnloadScene();
            activeIndex = index;
            Engine.Build(scenes[index].build);
        }

        internal static void Reset()
        {
            scenes.Clear();
            activeIndex = -1;
            pendingIndex = -1;
        }
    }
}
