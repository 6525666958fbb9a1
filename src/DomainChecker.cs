/*
 * A shared popup that shows a domain and a website, then opens that website and hides itself when
 * confirm is pressed.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class DomainChecker : MonoSingleton<DomainChecker>
{
    [SerializeField] private TMP_Text domainTxt;
    [SerializeField] private TMP_Text websiteTxt;
    [SerializeField] private GameObject domainPanel;
    [SerializeField] Button confirmButton;

    string cacheWebsite;


    void Awake()
    {
        confirmButton.onClick.AddListener(() =>
        {
            Application.OpenURL(cacheWebsite);
            // Because the panel hides itself here, it shows again only after another
            // OpenDomainChecker call.
            domainPanel.SetActive(false);
        });
    }

    public void OpenDomainChecker(string domain, string website)
    {
        // The confirm button opens the website shown last.
        cacheWebsite = website;
        domainPanel.SetActive(true);
        domainTxt.text = domain;
        websiteTxt.text = website;
    }
}
