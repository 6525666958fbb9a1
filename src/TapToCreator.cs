/*
 * Loads the character creation scene behind a loading screen when clicked. The button is disabled
 * while no appearance is saved, and nothing is wired if there is no Button.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;


public class TapToCreator : MonoBehaviour
{
    [SerializeField] private GameObject loadingScreen;
    private Button button;

    private void Awake()
    {
        button = GetComponent<Button>();

        if (button == null)
        {
            return;
        }

        button.onClick.AddListener(OnClick);

        if (SaveManager.MyAgentData.appearance == null)
        {
            button.interactable = false;
        }
    }

    public void OnClick()
    {
        loadingScreen.SetActive(true);
        SceneManager.LoadScene((int)SceneIndex.System_CharacterCreation);
    }
}
