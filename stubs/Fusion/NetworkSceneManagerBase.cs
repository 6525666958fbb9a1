// Stand-in for Fusion's NetworkSceneManagerBase: runs the subclass's scene switch as a coroutine and hands the scene's objects to the runner.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Fusion
{
    public abstract class NetworkSceneManagerBase : MonoBehaviour
    {
        protected delegate void FinishedLoadingDelegate(IEnumerable<NetworkObject> sceneObjects);

        private SceneRef _currentScene;

        /// <summary>
        /// Loads or adopts newScene; calls finished with the scene's network objects once they are ready.
        /// </summary>
        protected abstract IEnumerator SwitchScene(SceneRef prevScene, SceneRef newScene, FinishedLoadingDelegate finished);

        /// <summary>
        /// Called by the runner: switches to the scene and reports its objects back to the runner.
        /// </summary>
        internal void LoadScene(NetworkRunner runner, SceneRef scene)
        {
            var prev = _currentScene;
            StartCoroutine(SwitchScene(prev, scene, objects =>
            {
                _currentScene = scene;
                runner.SceneLoaded(objects);
            }));
        }

        protected static bool IsScenePathOrNameEqual(Scene scene, SceneRef sceneRef) =>
            TryGetScenePathFromBuildSettings(sceneRef, out var path) && IsScenePathOrNameEqual(scene, path);

        protected static bool IsScenePathOrNameEqual(Scene scene, string nameOrPath) =>
            scene.path == nameOrPath || scene.name == nameOrPath;

        protected static bool TryGetScenePathFromBuildSettings(SceneRef sceneRef, out string path)
        {
            path = sceneRef.IsValid ? SceneUtility.GetScenePathByBuildIndex(sceneRef.Index) : "";
            return !string.IsNullOrEmpty(path);
        }

        /// <summary>
        /// The network objects of the loaded scene.
        /// </summary>
        protected List<NetworkObject> FindNetworkObjects(Scene scene) => FindObjectsOfType<NetworkObject>().ToList();
    }
}
