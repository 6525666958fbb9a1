/*
 * Shows a loading message by setting its text and activating this object; CloseDisplay just
 * deactivates it.
 */
using TMPro;
using UnityEngine;

public class LoadingDisplay : MonoBehaviour
{
    [SerializeField] TextMeshProUGUI infoText;

    public void OpenDisplay(string text)
    {
        infoText.text = text;
        gameObject.SetActive(true);
    }

    public void CloseDisplay()
    {
        gameObject.SetActive(false);
    }
}
