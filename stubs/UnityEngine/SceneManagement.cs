// stand-in for the Unity engine: scene loading. A load asked for during a frame happens at its end,
// and the host learns of it through sceneLoaded to build the scene's objects.
using System;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    public static class SceneManager
    {
        public static Action<string> sceneLoaded;
        internal static string pending;
        internal static Scene activeScene;

        public static void LoadScene(string sceneName)
        {
            pending = sceneName;
        }

        public static Scene GetActiveScene()
        {
            return activeScene;
        }
    }
}
