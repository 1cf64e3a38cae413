using UnityEngine.SceneManagement;

namespace Utils.SceneMagement
{
    public static class GameSceneManagement
    {
        public const string HomePageScene = "HomePage";

        public static void LoadScene(string sceneName)
        {
            SceneManager.LoadScene(sceneName);
        }

        public static void LoadHomePage()
        {
            LoadScene(HomePageScene);
        }
    }
}
