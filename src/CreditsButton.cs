/*
 * Replaces the {version} placeholder in the credits text with the application version on Awake;
 * the click handler opens an external web page.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;

public class CreditsButton : MonoBehaviour
{
    [SerializeField] TextMeshProUGUI text;

    private void Awake()
    {
        text.text = text.text.Replace("{version}", Application.version);
    }

    public void OnButtonClicked()
    {
        Application.OpenURL("https://www.linkedin.com/company/example-maker");
    }
}
