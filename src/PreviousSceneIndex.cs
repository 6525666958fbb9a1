/*
 * Records the active build index at Awake and loads the scene one below it, so index 3 loads 2.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class PreviousSceneIndex : MonoBehaviour
{
    private int sceneIndex;

    private void Awake()
    {
        sceneIndex = SceneManager.GetActiveScene().buildIndex;
    }

    public void LoadPreviousScene()
    {
        SceneManager.LoadScene(sceneIndex - 1);
    }
}
