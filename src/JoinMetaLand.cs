using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Shows the loading screen, then loads the character creation scene.
/// </summary>
public class JoinMetaLand : MonoBehaviour
{
    [SerializeField] GameObject loadingScreen;
    public void OnClick()
    {
        loadingScreen.SetActive(true);
        // The short delay lets the loading screen render before the blocking load.
        Delayer.Delay(0.1f, GoToScene);
    }

    void GoToScene()
    {
        SceneManager.LoadScene((int)SceneIndex.System_CharacterCreation);
    }
}
