/*
 * Wires each active MapPointerHandler beneath it on Awake: hovering an area records it as
 * activeSceneIndex and raises OnActiveSceneIndexChange, and clicking an area loads that scene
 * through Scenes.LoadScene.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class MapUI : MonoBehaviour
{
    public Action<SceneIndex> OnActiveSceneIndexChange;

    public SceneIndex activeSceneIndex { get; private set; }

    void Awake()
    {
        foreach (var item in GetComponentsInChildren<MapPointerHandler>())
        {
            item.onPointerClick = OnClickHandler;
            item.onPointerEnter = OnHoverHandler;
        }
    }

    void OnHoverHandler(SceneIndex sceneIndex)
    {
        activeSceneIndex = sceneIndex;
        OnActiveSceneIndexChange.Invoke(sceneIndex);
    }

    void OnClickHandler(SceneIndex sceneIndex)
    {
        Scenes.LoadScene(sceneIndex);
    }
}
