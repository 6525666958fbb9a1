/*
 * Plays an intro once the player is initialized: the blackOuts images scale to 0.7 of their
 * height, the scene name appears, the images scale back to 0, then the panel fades out and is
 * deactivated. The name comes on Awake from the active scene's build index cast to SceneIndex.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class WelcomePanel : MonoBehaviour
{
    [SerializeField] TextMeshProUGUI welcomeText;
    CanvasGroup canvasGroup;

    [SerializeField] GameObject panel;
    [SerializeField] Image[] blackOuts;

    SceneIndex sceneIndex;
    string sceneName;

    void Awake()
    {
        canvasGroup = GetComponent<CanvasGroup>();
        canvasGroup.alpha = 1;
        sceneIndex = (SceneIndex)UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex;
        sceneName = Scenes.GetSceneName(sceneIndex);
        panel.SetActive(true);
    }

    void OnWelcomePanelActive(Player obj)
    {
        StartCoroutine(WelcomePanelCR());
    }

    IEnumerator WelcomePanelCR()
    {
        SetBlackOutScale(.7f);
        yield return new WaitForSeconds(1f);

        welcomeText.text = sceneName.Replace("i", "I");

        yield return new WaitForSeconds(2);

        SetBlackOutScale(0);
        yield return new WaitForSeconds(1f);

        while (canvasGroup.alpha > 0)
        {
            // Alpha drops by half a unit per second, so a full fade from 1 takes about two
            // seconds.
            canvasGroup.alpha -= Time.deltaTime * 0.5f;
            yield return null;
        }

        yield return new WaitForSeconds(1);
        panel.SetActive(false);
    }

    void SetBlackOutScale(float scale)
    {
        for (int i = 0; i < blackOuts.Length; i++)
        {
            blackOuts[i].rectTransform.DOScaleY(scale, 1.2f);
        }
    }

    private void OnEnable()
    {
        // Subscribing here and removing in OnDisable keeps the handler only while the panel is
        // active.
        GameEvents.onPlayerInitialized += OnWelcomePanelActive;
    }

    private void OnDisable()
    {
        GameEvents.onPlayerInitialized -= OnWelcomePanelActive;
    }
}
