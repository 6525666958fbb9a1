/*
 * Reports hover and click on one map area as the SceneIndex set in the Inspector, through two
 * delegates that an ancestor MapUI assigns on Awake.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class MapPointerHandler : UIBehaviour, IPointerEnterHandler, IPointerClickHandler
{
    [Tooltip("Represented scene index")]
    [SerializeField] SceneIndex sceneIndex;

    public Action<SceneIndex> onPointerEnter;
    public Action<SceneIndex> onPointerClick;

    public void OnPointerClick(PointerEventData eventData)
    {
        onPointerClick.Invoke(sceneIndex);
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        onPointerEnter.Invoke(sceneIndex);
    }
}
