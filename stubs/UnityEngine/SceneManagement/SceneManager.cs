// Stand-in for Unity (UnityEngine.SceneManagement.SceneManager): the active scene is the one the host loaded.
namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static Scene GetActiveScene() => new Scene();
    }
}
