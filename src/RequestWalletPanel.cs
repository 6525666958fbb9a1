using MissionSystem;
using TMPro;
using UnityEngine;

/// <summary>
/// Asks for a wallet ID only once the last mission is done (quest index MAX_QUEST) while none is
/// stored.
/// </summary>
public class RequestWalletPanel : MonoBehaviour
{
    [SerializeField] private TMP_InputField inputField;

    private void Start()
    {
        Visible();
        // Re-checks visibility when the quest reaches MAX_QUEST.
        GameEvents.onQuestIndexUpdated += OnQuestIndexUpdated;
    }

    private void OnQuestIndexUpdated(int index)
    {
        if (index == MissionManager.MAX_QUEST) Visible();
    }

    private void OnDestroy()
    {
        GameEvents.onQuestIndexUpdated -= OnQuestIndexUpdated;
    }

    private void Visible()
    {
        var isActive = WalletManager.WalletID == "" && MissionManager.currentQuestIndex == MissionManager.MAX_QUEST;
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
