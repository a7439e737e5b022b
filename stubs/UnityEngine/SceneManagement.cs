// Stand-in for Unity's scene manager: there are no scene files, so sceneLoaded is where the host
// builds the named scene.
using System;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public enum LoadSceneMode { Single }

    public static class SceneManager
    {
        internal static Scene active;
        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene() { return active; }

        // Inside a frame the load waits for the running call to return and ends the frame's work.
        public static void LoadScene(string sceneName)
        {
            EngineHost.pendingscene = sceneName;
            if (!EngineHost.inframe) EngineHost.LoadPending();
        }

        internal static void Loaded(string sceneName)
        {
            active = new Scene { name = sceneName };
            Console.WriteLine("scene " + sceneName);
            sceneLoaded?.Invoke(active, LoadSceneMode.Single);
        }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
}
