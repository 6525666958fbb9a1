/*
 * Reacts to the result of saving a nickname. On failure it shows a taken-name error. On success it
 * waits one second, checks the nickname length, then saves appearance settings and loads the lobby
 * scene.
 */
using TMPro;
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class CharacterCreationScene : MonoBehaviour
{
    [SerializeField] TMP_InputField nickNameInputField;
    [SerializeField] GameObject EditorContainer;
    [SerializeField] PlayFabNickName playFabNickName;
    [SerializeField] AppearanceMediator appearanceMediator;
    string nickNameShortError = "Nickname too short";
    string nickNameTakenError = "Nickname already taken";
    void Awake()
    {
        // Subscribed in Awake and removed in OnDestroy, so the static events keep no handler once
        // this object is gone.
        PlayFabNickName.saveNameSuccessEvent += SwitchSceneSuccess;
        PlayFabNickName.saveNameFailEvent += SwitchSceneFail;
    }

    void OnDestroy()
    {
        PlayFabNickName.saveNameSuccessEvent -= SwitchSceneSuccess;
        PlayFabNickName.saveNameFailEvent -= SwitchSceneFail;
    }

    void SwitchSceneFail()
    {
        MonoSingleton<StatusText>.Instance.StatusTextSet(nickNameTakenError, StatusType.Error);
    }

    public void SwitchSceneSuccess()
    {
        if (playFabNickName.isOk)
        {
            Delayer.Delay(1f, OnSwitchScene);
            MonoSingleton<StatusText>.Instance.StatusTextSet("Logging in", StatusType.Success);
        }
    }

    void OnSwitchScene()
    {
        if (CanSwitchScene())
        {
            EditorContainer.SetActive(false);
            appearanceMediator.SaveSettings();
            MonoSingleton<LoadingPanel>.Instance.OpenLoadingPanel();
            Scenes.LoadScene(SceneIndex.System_Lobby);
        }
        else
        {
            MonoSingleton<StatusText>.Instance.StatusTextSet(nickNameShortError, StatusType.Error);
        }
    }

    public bool CanSwitchScene()
    {
        // Accepts 4 to 12 characters: a 3-character name fails the first test and a 13-character
        // one fails the second.
        return nickNameInputField.text.Length > 3 && nickNameInputField.text.Length < 13;
    }
}
