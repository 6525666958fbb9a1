/*
 * Singleton that hides its loading object on Awake and shows it when OpenLoadingPanel is called.
 */
using UnityEngine;

public class LoadingPanel : MonoSingleton<LoadingPanel>
{
    [SerializeField] GameObject loadingObject;

    private void Awake()
    {
        loadingObject.SetActive(false);
    }

    public void OpenLoadingPanel()
    {
        loadingObject.SetActive(true);
    }
}
