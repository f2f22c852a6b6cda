// Stand-in for the engine's UnityEngine.SceneManagement (the engine can't be had here): scenes are
// builders that the host registers by build index.
namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single,
        Additive
    }

    public readonly struct Scene
    {
        internal readonly Engine.SceneData data;

        internal Scene(Engine.SceneData data)
        {
            this.data = data;
        }

        public int buildIndex => data?.buildIndex ?? -1;
        public string name => data?.name;
        public bool isLoaded => data != null && data.loaded;
    }

    public static class SceneManager
    {
        public static int sceneCount => Engine.scenes.Count;

        public static Scene GetSceneAt(int index) => new Scene(Engine.scenes[index]);

        public static Scene GetActiveScene() => new Scene(Engine.activeScene);

        public static bool SetActiveScene(Scene scene)
        {
            if (!scene.isLoaded)
            {
                return false;
            }
            Engine.activeScene = scene.data;
            return true;
        }

        public static Scene GetSceneByBuildIndex(int buildIndex) => new Scene(Engine.scenes.Find(s => s.buildIndex == buildIndex));

        /// <summary>
        /// The scene is loaded at the end of the current frame; the operation is done from then on.
        /// </summary>
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex, LoadSceneMode mode = LoadSceneMode.Single)
        {
            var operation = new AsyncOperation();
            Engine.pendingLoads.Add((sceneBuildIndex, mode, operation));
            return operation;
        }
    }
}
