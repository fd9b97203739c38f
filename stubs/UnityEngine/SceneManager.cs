// Stand-in for the Unity engine: SceneManager (scenes are builders the host registered).
using System;

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // Takes effect at the end of the current frame (or of the next one when called between frames).
        public static void LoadScene(string sceneName)
        {
            Check(sceneName);
            Host.pendingScene = sceneName;
        }

        // Progress climbs 0.3 a frame to 0.9; on the next frame the scene loads and isDone turns true.
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            Check(sceneName);
            var op = new AsyncOperation { scene = sceneName };
            Host.loads.Add(op);
            return op;
        }

        static void Check(string sceneName)
        {
            if (sceneName == null || !Host.scenes.ContainsKey(sceneName))
            {
                throw new ArgumentException("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings.");
            }
        }
    }
}
