/*
 * On Awake, shows a checking message and fetches a version string from a server; if it matches
 * Application.version or cannot be read, the checker hides itself, otherwise it shows a popup
 * offering that version for download.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using System.Text.RegularExpressions;
using System;

public class UpdateChecker : MonoBehaviour
{
    [SerializeField] GameObject popupObject;
    [SerializeField] LoadingDisplay loadingDisplay;
    [SerializeField] TextMeshProUGUI downloadText;

    void Awake()
    {
        GetComponent<Image>().enabled = true;
        loadingDisplay.OpenDisplay("Checking for update");
        StartCoroutine(VersionCheckCR((sameVersion, newVersion) =>
        {
            loadingDisplay.CloseDisplay();
            if (sameVersion)
            {
                gameObject.SetActive(false);
                return;
            }
            downloadText.text = "Download Version " + newVersion;
            popupObject.SetActive(true);
        }));
    }

    IEnumerator VersionCheckCR(Action<bool, string> onVersionCheck)
    {
        using var req = UnityWebRequest.Get("https://www.vendor.example/download/currentVersion.txt");
        yield return req.SendWebRequest();

        var text = req.downloadHandler.text.Trim();

        var regex = new Regex(@"^\d+\.\d+\.\d+$", RegexOptions.Compiled);
        // Only a bare three-part number such as 1.4.2 counts; any other response, including an
        // empty body, is logged and reported as the same version, which closes the checker.
        if (regex.Match(text).Success)
        {
            // The match is an exact string comparison, so 1.4.2 against 1.4.3 opens the popup.
            onVersionCheck.Invoke(text == Application.version, regex.Match(text).Groups[0].Value);
        }
        else
        {
            Debug.LogError("Couldn't check the new version. Server response: \n" + text);
            onVersionCheck.Invoke(true, "Unknown");
        }
    }

    public void OnDownloadClicked()
    {
        Application.OpenURL("https://www.vendor.example/download/lastest");
    }
}
