/*
 * Keeps the play button's label set to the name of the map area last hovered in MapUI, starting
 * with TimeCube_Building before any hover.
 */
using TMPro;
using UnityEngine;

public class PlayButton : MonoBehaviour
{
    [SerializeField] TextMeshProUGUI mText;
    [SerializeField] ProfilePanel profilePanel;
    [SerializeField] MapUI mapUI;

    SceneIndex activeSceneIndex = SceneIndex.TimeCube_Building;

    void Awake()
    {
        mapUI.OnActiveSceneIndexChange += UpdateButton;
        UpdateButton(activeSceneIndex);
    }

    public void UpdateButton(SceneIndex sceneIndex)
    {
        activeSceneIndex = sceneIndex;
        mText.text = Scenes.GetSceneName(activeSceneIndex);
    }

    public void OnButtonClick()
    {
    }
}
