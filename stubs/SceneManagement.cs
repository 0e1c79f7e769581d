// Stand-in for the Unity engine (UnityEngine.SceneManagement): scene loading, deferred to the end of the frame.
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
        public static void LoadScene(string sceneName)
        {
            EngineLoop.RequestLoad(EngineLoop.SceneIndex(sceneName), sceneName);
        }

        public static void LoadScene(int sceneBuildIndex)
        {
            // Hands on "#" plus the index as the name; Unity knows each scene's real name.
            EngineLoop.RequestLoad(sceneBuildIndex, "#" + sceneBuildIndex);
        }

        public static Scene GetActiveScene()
        {
            return new Scene(EngineLoop.activeSceneName, EngineLoop.activeSceneIndex);
        }
    }
}
