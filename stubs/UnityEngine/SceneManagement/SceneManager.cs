// Stand-in for the Unity engine's SceneManager: loads the scenes that the host registered, at the
// end of the frame.
namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex { get; internal set; }
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        public static void LoadScene(int sceneBuildIndex) { Engine.RequestScene(sceneBuildIndex); }

        public static Scene GetActiveScene()
        {
            return new Scene { buildIndex = Engine.currentScene, name = Engine.SceneName(Engine.currentScene) };
        }
    }
}
