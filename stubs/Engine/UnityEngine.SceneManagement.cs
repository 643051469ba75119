// Stand-in for UnityEngine.SceneManagement: loads a scene that the player registered, at the end of the frame.
namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public Scene(string name, int buildIndex)
        {
            this.name = name;
            this.buildIndex = buildIndex;
        }

        public string name { get; }
        public int buildIndex { get; }
    }

    public static class SceneManager
    {
        public static void LoadScene(int sceneBuildIndex) { Host.LoadScene(sceneBuildIndex); }
        public static void LoadScene(string sceneName) { Host.LoadScene(Host.SceneIndex(sceneName)); }
        public static Scene GetActiveScene() { return Host.activeScene; }
    }
}
