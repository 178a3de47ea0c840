// Stand-in for UnityEngine.SceneManagement: scenes by name or build index, switched at the end of
// the frame; LoadSceneAsync holds the switch until allowSceneActivation is true.
namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; }
        public int buildIndex { get; }

        public Scene(string name, int buildIndex)
        {
            this.name = name;
            this.buildIndex = buildIndex;
        }
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene()
        {
            return Engine.activeScene;
        }

        public static void LoadScene(string sceneName)
        {
            LoadScene(Engine.SceneIndex(sceneName));
        }

        public static void LoadScene(int sceneBuildIndex)
        {
            Engine.pendingLoad = new AsyncOperation { sceneIndex = sceneBuildIndex };
        }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            Engine.pendingLoad = new AsyncOperation { sceneIndex = Engine.SceneIndex(sceneName) };
            return Engine.pendingLoad;
        }
    }
}
