/*
 * A singleton for scene changes. It owns a panel that starts hidden and is closed by its button,
 * and it finds the network runner in Start. ChangeScene ignores the current scene, opens the
 * loading panel, waits for the runner to shut down and then loads the scene.
 */
using Fusion;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SceneChanger : MonoSingleton<SceneChanger>
{
    [SerializeField] private GameObject panelObject;

    private NetworkRunner networkRunner;
    private NetworkSceneManagerMetaverse networkSceneManager;

    [SerializeField] private Button closeButton;

    private void Awake()
    {
        closeButton.onClick.AddListener(() =>
        {
            ActiveState(false);
        });

        ActiveState(false);
    }

    private void Start()
    {
        networkRunner = FindObjectOfType<NetworkRunner>();
        networkSceneManager = networkRunner.gameObject.GetComponent<NetworkSceneManagerMetaverse>();
    }

    public void ActiveState(bool state)
    {
        panelObject.SetActive(state);
    }

    /// <summary>
    /// Being async void, this returns to the caller at the await; the load happens only after the
    /// shutdown completes.
    /// </summary>
    public async void ChangeScene(int sceneIndex)
    {
        if (sceneIndex == SceneManager.GetActiveScene().buildIndex)
            return;

        LoadingPanel.Instance.OpenLoadingPanel();

        await networkRunner.Shutdown();
        SceneManager.LoadScene(sceneIndex);

    }

}
