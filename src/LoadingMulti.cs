/*
 * Switches the first-connection screen between its loading and error panels in response to
 * GameEvents.
 */
using UnityEngine;

public class LoadingMulti : MonoBehaviour
{
    [SerializeField, Header("First Connection")] GameObject loadingArea;
    [SerializeField] GameObject connectionErrorArea;

    private void Awake()
    {
        connectionErrorArea.SetActive(false);
        GameEvents.onPlayerConnected += LoadingDone;
        GameEvents.onPlayerConnectionFailed += ConnectionError;
    }

    void ConnectionError(string errorMessage)
    {
        // Unlocks and shows the cursor so the error panel can be used.
        Cursor.lockState = CursorLockMode.None;
        Cursor.visible = true;
        loadingArea.SetActive(false);
        connectionErrorArea.SetActive(true);

        // AgentSpawner passes Fusion's shutdown reason, and Ok marks a normal shutdown, logged
        // here as a plain disconnect.
        if (errorMessage != "Ok")
            Debug.LogError(errorMessage);
        else
            Debug.Log("Disconnected");
    }
    void LoadingDone()
    {
        connectionErrorArea.SetActive(false);
        loadingArea.SetActive(false);
    }
}
