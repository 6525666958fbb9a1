using MissionSystem;
using TMPro;
using UnityEngine;

/// <summary>
/// Asks for a wallet ID only at quest index 8 while none is stored.
/// </summary>
public class RequestWalletPanel : MonoBehaviour
{
    [SerializeField] private TMP_InputField inputField;

    private void Start()
    {
        Visible();
        // Re-checks visibility when the quest reaches 8.
        GameEvents.onQuestIndexUpdated += OnQuestIndexUpdated;
    }

    private void OnQuestIndexUpdated(int index)
    {
        if (index == 8) Visible();
    }

    private void OnDestroy()
    {
        GameEvents.onQuestIndexUpdated -= OnQuestIndexUpdated;
    }

    private void Visible()
    {
        var isActive = WalletManager.WalletID == "" && MissionManager.currentQuestIndex == 8;
        this.transform.GetChild(0).gameObject.SetActive(isActive);
    }

    public void OnSubmitButtonPress()
    {
        string input = inputField.text;
        // Empty input is ignored.
        if(input != "")
        {
            WalletManager.SetWalletId(input);
        }
    }
}
