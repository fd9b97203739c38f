// Stand-in for the Unity engine: Resources (what the host registered) and AssetBundle.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Resources
    {
        internal static readonly Dictionary<string, Object> registered = new Dictionary<string, Object>();

        public static Object Load(string path) { return registered.TryGetValue(path, out Object asset) && asset ? asset : null; }

        public static T Load<T>(string path) where T : Object
        {
            return Load(path) as T;
        }

        /// <summary>
        /// Frees nothing, unlike Unity, and the operation comes back already finished.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets()
        {
            return new AsyncOperation { isDone = true, progress = 1f };
        }
    }

    public class AssetBundle : Object
    {
        public static void UnloadAllAssetBundles(bool unloadAllObjects)
        {
        }
    }
}
