/*
 * Runs account flows against the PlayFab client API: email registration, email login, guest login
 * by device identifier and display-name updates. Each request is asynchronous, and its success or
 * failure callback reports through StatusText. Registration keeps the email in contactMail so its
 * success callback can add it as the contact email. Both login paths update the wallet id, request
 * the mission statistic and then run StartCharacterCreation. That method sends accounts with no
 * display name to character creation and otherwise restores the saved agent data and loads the
 * lobby.
 */
using System.Collections.Generic;
using PlayFab;
using PlayFab.ClientModels;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class PlayFabHandler : MonoSingleton<PlayFabHandler>
{
    [SerializeField] PlayFabWindow playFabWindow;

    /// <summary>
    /// Set when a registration starts and cleared when it fails. A second registration started
    /// before the first one answers overwrites it.
    /// </summary>
    string contactMail;

    public static string TitleID = "YOUR_TITLE_ID";

    void Awake()
    {

    }
    public void OnRegisterPlayFab(string _Email, string _Password, string _Username)
    {
        contactMail = _Email;
        PlayFabClientAPI.RegisterPlayFabUser(new RegisterPlayFabUserRequest()
        {
            TitleId = TitleID,
            Username = _Username,
            Email = _Email,
            Password = _Password
        }, OnRegisterSuccess, OnRegisterFailure);
    }
    void OnRegisterFailure(PlayFabError obj)
    {
        StatusText.Instance.StatusTextSet("ErrorData: " + obj.ErrorMessage, StatusType.Error);
        contactMail = "";
    }
    void OnRegisterSuccess(RegisterPlayFabUserResult obj)
    {
        StatusText.Instance.StatusTextSet("SuccessData: " + obj, StatusType.Success);

        // The contact email goes out in a second request. The window hears of the registration
        // only after that request succeeds; if it fails, only an error status is shown.
        PlayFabClientAPI.AddOrUpdateContactEmail(new AddOrUpdateContactEmailRequest
        {
            EmailAddress = contactMail
        }, (O) =>
        {
            Debug.Log("SuccessData: " + O);
            StatusText.Instance.StatusTextSet("SuccessData: " + O, StatusType.Success);
            playFabWindow.OnRegisterSuccess(contactMail);
        }, (O) =>
        {
            Debug.Log("ErrorData: " + O.ErrorMessage);
            StatusText.Instance.StatusTextSet("ErrorData: " + O.ErrorMessage, StatusType.Error);
        }
        );
    }

    public void OnLoginPlayFab(string _Email, string _Password)
    {
        PlayFabClientAPI.LoginWithEmailAddress(new LoginWithEmailAddressRequest()
        {
            TitleId = TitleID,
            Email = _Email,
            Password = _Password
        }, OnLoginSuccess, OnLoginFailure);
    }
    void OnLoginFailure(PlayFabError obj)
    {
        StatusText.Instance.StatusTextSet("ErrorData: " + obj.ErrorMessage, StatusType.Error);
        Debug.Log(obj.ErrorMessage);
    }
    void OnLoginSuccess(LoginResult result)
    {
        StatusText.Instance.StatusTextSet("SuccessData: " + result, StatusType.Success);
        WalletManager.UpdateWalletId();

        // The statistic request is sent without waiting for its answer, and StartCharacterCreation
        // runs next whatever that answer turns out to be.
        OnGetPlayerStatistics();

        StartCharacterCreation();
        Debug.Log(result);

    }
    void OnGetPlayerStatistics()
    {
        PlayFabClientAPI.GetPlayerStatistics(
            new GetPlayerStatisticsRequest()
            {
                StatisticNames = new List<string>() { "MissionProgress" }
            },
            result =>
            {
                // Only MissionProgress is requested, so the first entry, when present, is its
                // value. An account without the statistic leaves the stored quest index unchanged.
                if (result.Statistics.Count > 0)
                {
                    PlayerPrefs.SetInt("CurrentQuestIndex", result.Statistics[0].Value);
                }
            },
            error => { Debug.LogError(error.GenerateErrorReport()); }
        );
    }
    /// <summary>
    /// Sets the display name that StartCharacterCreation checks to choose between character
    /// creation and the lobby; the result is only logged.
    /// </summary>
    public void OnSetTitlePlayerAccount(string _DisplayName)
    {

        PlayFabClientAPI.UpdateUserTitleDisplayName(new UpdateUserTitleDisplayNameRequest()
        {
            DisplayName = _DisplayName,
        }, O =>
        {
            Debug.Log("SuccessData: " + O.DisplayName);
        }, O =>
        {
            Debug.Log("ErrorData: " + O.ErrorMessage);
        }
        );
    }
    public void OnGuestLogin()
    {
        // CreateAccount makes the first guest login on a device create an account tied to its
        // identifier, and later guest logins there reuse that account.
        PlayFabClientAPI.LoginWithCustomID(new LoginWithCustomIDRequest()
        {
            TitleId = TitleID,
            CustomId = SystemInfo.deviceUniqueIdentifier,
            CreateAccount = true
        }, OnGuestLoginSuccess, OnGuestLoginFailure);
    }

    void OnGuestLoginSuccess(LoginResult obj)
    {
        StatusText.Instance.StatusTextSet("ErrorData: " + obj, StatusType.Success);
        WalletManager.UpdateWalletId();
        OnGetPlayerStatistics();

        StartCharacterCreation();
    }
    void OnGuestLoginFailure(PlayFabError obj)
    {
        StatusText.Instance.StatusTextSet("ErrorData: " + obj.ErrorMessage, StatusType.Error);
    }
    public void StartCharacterCreation()
    {
        PlayFabClientAPI.GetAccountInfo(new GetAccountInfoRequest(), (result) =>
        {
            //if account doesnt have displayName, then we go to character creation
            if (result.AccountInfo.TitleInfo.DisplayName == null)
            {
                Debug.Log("New Account");
                PlayerPrefs.SetString("Version", Application.version);
                playFabWindow.OnCharacterCreation();
                FindObjectOfType<ChangeAppearanceController>().ActivateMirror();
            }
            else
            {
                // Keys set to null asks for all of the player's user data.
                PlayFabClientAPI.GetUserData(new GetUserDataRequest() { Keys = null },
                        (a) =>
                        {
                            //Set UserSave
                            // An account whose creation was cut short has a name but no saved data; it
                            // starts from its name.
                            SaveManager.MyAgentData = a.Data.TryGetValue("AgentData", out var agentData)
                                ? AgentData.Deserialize(agentData.Value)
                                : new AgentData(result.AccountInfo.TitleInfo.DisplayName);
                            StatusText.Instance.StatusTextSet("GetUserData success: ", StatusType.Success);

                            // By now the MyAgentData setter has saved the data to PlayerPrefs and
                            // sent it back to PlayFab.
                            MonoSingleton<LoadingPanel>.Instance.OpenLoadingPanel();

                            Scenes.LoadScene(SceneIndex.System_Lobby);
                        },
                        (error) => { StatusText.Instance.StatusTextSet("ErrorData: " + error.ErrorMessage, StatusType.Error); });
            }
        }, (error) => { StatusText.Instance.StatusTextSet("ErrorData: " + error.ErrorMessage, StatusType.Error); });
    }
}
