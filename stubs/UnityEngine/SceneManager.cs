// Stand-in for the Unity engine: scene loading. The load takes effect at the end of the frame,
// when the host builds the named scene.
namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string name) { Engine.PendingScene = name; }

        public static AsyncOperation LoadSceneAsync(string name)
        {
            Engine.PendingLoad = new AsyncOperation { scene = name };
            return Engine.PendingLoad;
        }
    }
}
