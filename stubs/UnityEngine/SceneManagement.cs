// Stand-in for UnityEngine.SceneManagement: scene loads unload the scene's objects (not DontDestroyOnLoad ones) at the end of the frame and ask EngineHost.SceneLoader to build the named scene.
namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single,
        Additive,
    }

    public struct Scene
    {
        internal Scene(string name) => this.name = name;

        public string name { get; }
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene() => new Scene(EngineHost.activeScene);

        public static void LoadScene(string sceneName) => LoadScene(sceneName, LoadSceneMode.Single);

        public static void LoadScene(string sceneName, LoadSceneMode mode) => EngineHost.RequestScene(sceneName, mode, null);

        public static AsyncOperation LoadSceneAsync(string sceneName) => LoadSceneAsync(sceneName, LoadSceneMode.Single);

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            var operation = new AsyncOperation();
            EngineHost.RequestScene(sceneName, mode, operation);
            return operation;
        }
    }
}
