// Stand-in for UnityEngine.SceneManagement: loading a scene by name (queued for the end of the frame) and the active scene.
namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        public static void LoadScene(string sceneName) => LoadScene(sceneName, LoadSceneMode.Single);
        public static void LoadScene(string sceneName, LoadSceneMode mode) => EngineHost.QueueLoad(sceneName, mode == LoadSceneMode.Additive, null);
        public static Scene GetActiveScene() => new Scene { name = Application.loadedLevelName };
    }
}
