using UnityEngine;

/// <summary>
/// Quits the application.
/// </summary>
public class QuitButton : MonoBehaviour
{
    public void QuitGame()
    {
        Application.Quit();
    }
}
