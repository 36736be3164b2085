// Stand-in for UnityEngine.SceneManagement: src only imports the namespace, so it holds just the load mode.
namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }
}
