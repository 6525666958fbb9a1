/*
 * Stores a player name and gender as the saved agent data; StartGame loads TimeCube_Building only
 * after a generate click has stored them.
 */
using Michsky.UI.Reach;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

public class ProfilePanel : MonoBehaviour
{
    [SerializeField, Header("Inputs")]
    TMP_InputField nameInput;

    bool isMale;
    bool isGenerateButtonClick;

    public void ToggleValueChanged(SwitchManager switchManager)
    {
        isMale = switchManager.isOn;
    }

    public void OnGenerateButton()
    {
        var name = nameInput.text;
        // An empty name stops here, leaving isGenerateButtonClick unset so StartGame stays
        // blocked.
        if (name == "")
        {
            return;
        }

        DorveBex.Kekos.CharacterEditorScene.Customization.SaveCustomizationModel cachedAppearance = null;
        // An appearance saved earlier is passed into the new AgentData instead of being dropped.
        if (SaveManager.MyAgentData != null)
        {
            cachedAppearance = SaveManager.MyAgentData.appearance;
        }
        SaveManager.MyAgentData = new AgentData(name, cachedAppearance) { gender = isMale ? Gender.Male : Gender.Female };

        isGenerateButtonClick = true;
    }

    public void StartGame()
    {
        if (!isGenerateButtonClick) { return; }

        SceneManager.LoadScene(Scenes.GetSceneName(SceneIndex.TimeCube_Building));
    }
}
