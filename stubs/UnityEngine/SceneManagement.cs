// Stand-in for Unity's scene management: the build settings are the scenes the host registered; a load happens at the frame's end.
using System;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single,
        Additive
    }

    public struct LoadSceneParameters
    {
        public LoadSceneMode loadSceneMode;

        public LoadSceneParameters(LoadSceneMode mode)
        {
            loadSceneMode = mode;
        }
    }

    public struct Scene
    {
        public int buildIndex { get; internal set; }

        public string name => IsValid() ? World.scenes[buildIndex].name : null;

        public string path => IsValid() ? SceneUtility.GetScenePathByBuildIndex(buildIndex) : null;

        /// <summary>
        /// The default Scene (index 0 of a never set struct) is not valid, as in the engine.
        /// </summary>
        internal bool loaded;

        public bool IsValid() => loaded && buildIndex >= 0 && buildIndex < World.scenes.Count;
    }

    public static class SceneUtility
    {
        public static string GetScenePathByBuildIndex(int buildIndex) =>
            buildIndex >= 0 && buildIndex < World.scenes.Count ? "Assets/Scenes/" + World.scenes[buildIndex].name + ".unity" : "";
    }

    public static class SceneManager
    {
        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene() => new Scene { buildIndex = World.activeScene, loaded = World.activeScene >= 0 };

        public static void LoadScene(int sceneBuildIndex) => World.pendingLoad = (sceneBuildIndex, null);

        public static void LoadScene(string sceneName) => LoadScene(IndexOf(sceneName));

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneParameters parameters)
        {
            var operation = new AsyncOperation();
            // The mode in parameters is dropped, so an Additive load is handled like a Single one,
            // whereas Unity keeps the scenes already loaded.
            World.pendingLoad = (IndexOf(sceneName), operation);
            return operation;
        }

        internal static void RaiseSceneLoaded(Scene scene) => sceneLoaded?.Invoke(scene, LoadSceneMode.Single);

        internal static void ClearListeners() => sceneLoaded = null;

        private static int IndexOf(string nameOrPath)
        {
            for (var index = 0; index < World.scenes.Count; index++)
            {
                if (World.scenes[index].name == nameOrPath || SceneUtility.GetScenePathByBuildIndex(index) == nameOrPath)
                    return index;
            }
            // An unknown scene throws here, whereas Unity logs this message as an error and loads
            // nothing.
            throw new ArgumentException("Scene '" + nameOrPath + "' couldn't be loaded because it has not been added to the build settings");
        }
    }
}
