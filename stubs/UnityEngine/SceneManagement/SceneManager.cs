// Stand-in for the Unity engine's SceneManager: loads the scenes that the host registered, at the
// end of the frame.
namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(int sceneBuildIndex) { Engine.RequestScene(sceneBuildIndex); }
    }
}
