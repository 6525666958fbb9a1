/*
 * A floor button. It shows the name of its scene and is disabled while that scene is the active
 * one. A click asks SceneChanger to load the scene.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.SceneManagement;

public class Floor : MonoBehaviour
{
    [SerializeField] private SceneIndex sceneIndex;

    private TMP_Text txt;
    private Button button;

    private string sceneName;

    private void Awake()
    {
        button = GetComponent<Button>();
        txt = GetComponentInChildren<TMP_Text>();

        sceneName = Scenes.GetSceneName(sceneIndex);

        if (txt != null)
        {
            txt.text = sceneName;
        }

        // This compares the enum value with the build index, so SceneIndex values must equal the
        // scenes' build indices.
        if ((int)sceneIndex == SceneManager.GetActiveScene().buildIndex)
        {
            button.interactable = false;
        }
        else
        {
            button.interactable = true;
        }

        button.onClick.AddListener(onClickFloor);
    }

    public void onClickFloor()
    {
        SceneChanger.Instance.ChangeScene((int)sceneIndex);
    }
}
