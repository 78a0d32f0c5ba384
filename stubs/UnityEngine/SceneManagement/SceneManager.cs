// Stand-in for the Unity engine's SceneManager (UnityEngine.SceneManagement), for running the scripts without Unity.
namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>The scene is loaded at the start of the next frame.</summary>
        public static void LoadScene(string sceneName)
        {
            Engine.RequestScene(sceneName);
        }

        /// <summary>Progress rises to 0.9 over a few frames; the scene loads once allowSceneActivation is true.</summary>
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            return Engine.LoadSceneAsync(sceneName);
        }
    }
}
