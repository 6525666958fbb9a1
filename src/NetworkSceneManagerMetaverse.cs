using System;
using System.Collections;
using System.Collections.Generic;
using Fusion;
using UnityEngine;
using UnityEngine.SceneManagement;
using AsyncOperationHandle = UnityEngine.AsyncOperation;
using Object = UnityEngine.Object;

public class NetworkSceneManagerMetaverse : NetworkSceneManagerBase {

    /// <summary>
    /// Loads newScene in single mode unless it is already active on the first load, then waits a
    /// frame and hands its network objects to Fusion.
    /// </summary>
    protected override IEnumerator SwitchScene(SceneRef prevScene, SceneRef newScene, FinishedLoadingDelegate finished) {

      var currentScene = SceneManager.GetActiveScene();

      Scene loadedScene;
      // This is only true during the first scene load
      if (prevScene == default && IsScenePathOrNameEqual(currentScene, newScene)) {
        loadedScene = currentScene;
      } else {
        var loadSceneParameters = new LoadSceneParameters(LoadSceneMode.Single);

        loadedScene = default;
        // LoadSceneAsync reports the scene through the callback, and stays invalid when the
        // sceneLoaded handler never matches.
        yield return LoadSceneAsync(newScene, loadSceneParameters, scene => { loadedScene = scene; });

        if (!loadedScene.IsValid()) {
          throw new InvalidOperationException($"Failed to load scene {newScene}: async op failed");
        }
      }

      // This frame should run not only after unloading, but also after all the Awakes have been executed.
      // This is due to the fact that some engine components (e.g. ParticleSystemRenderer) cache their respective data,
      // resulting in incorrect functioning when unloading the scene. We wait for an additional frame
      // to make sure we won't overwrite component states.
      for (var i = 1; i > 0; --i) {
        yield return null;
      }

      var sceneObjects = FindNetworkObjects(loadedScene);
      finished(sceneObjects);
    }
    protected virtual YieldInstruction LoadSceneAsync(SceneRef sceneRef, LoadSceneParameters parameters, Action<Scene> loaded)
    {
      // The scene must be in Build Settings, or this throws before loading.
      if (!TryGetScenePathFromBuildSettings(sceneRef, out var scenePath)) {
        throw new InvalidOperationException($"Not going to load {sceneRef}: unable to find the scene name");
      }
  
      var asyncOperation = SceneManager.LoadSceneAsync(scenePath, parameters);
  
      // GetAwaiter() might return completed task for subsequent LoadSceneAsync calls
      // See https://answers.unity.com/questions/1675413/why-does-awaiting-a-secondary-scene-load-as-a-coro.html
      // We use sceneLoaded callback for catching all LoadSceneMode.Additive scene finalizations
      var alreadyHandled = false;
      // Compares by path or name, so a different scene loaded at the same time is ignored.
      UnityEngine.Events.UnityAction<Scene, LoadSceneMode> sceneLoadedHandler = (scene, _) => {
        if (IsScenePathOrNameEqual(scene, scenePath)) {
          alreadyHandled = true;
          loaded(scene);
        }
      };
  
      SceneManager.sceneLoaded += sceneLoadedHandler;
      // The handler is removed when the operation completes so it cannot fire for later loads.
      asyncOperation.completed += _ => {
        SceneManager.sceneLoaded -= sceneLoadedHandler;
      };
  
      return asyncOperation;
    }

}
