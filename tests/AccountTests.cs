/*
 * Drives the main menu's account flows through command strings, then checks screens, saved
 * preferences and the accounts file. It covers update checks against a local HTTP server,
 * registration, email and guest login, remembered login, status messages, nickname and character
 * creation, and saving player data on the device and the account. Each test loads a scene, runs
 * commands, then steps the host so callbacks and Start methods run before it asserts. Helpers read
 * the active scene, the status text, the accounts JSON file and one user-data key of the logged-in
 * account.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;
using DorveBex.Kekos.CharacterEditorScene.Customization;
using Michsky.UI.Reach;
using PlayFab;
using PlayFab.ClientModels;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class AccountTests : GameTest
{
    /// <summary>
    /// The update server: answers its version text at /download/currentVersion.txt, 404 elsewhere.
    /// </summary>
    private sealed class UpdateServer : IDisposable
    {
        /// <summary>
        /// Serves requests on the loopback port chosen in the constructor; closing it in Dispose
        /// ends the serving loop's IsListening condition.
        /// </summary>
        private readonly HttpListener listener = new HttpListener();
        /// <summary>
        /// Public and read again on each request, so a test can change the version text between
        /// menu loads without making a new server.
        /// </summary>
        public string Answer;

        public UpdateServer(string answer)
        {
            Answer = answer;
            // Binding port 0 lets the OS pick a free port; the probe is stopped at once so the
            // HttpListener can take that same port.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var host = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            listener.Prefixes.Add(host + "/");
            listener.Start();
            // Points the game's update check at this server; GameTest sets WEB_HOST to another
            // address before each test, so a test without this server gets no answer from here.
            Environment.SetEnvironmentVariable("WEB_HOST", host);
            // Serves in the background so the constructor returns while requests keep being
            // answered one at a time.
            Task.Run(async () =>
            {
                while (listener.IsListening)
                {
                    var context = await listener.GetContextAsync();
                    // Only this exact path counts; any other path gets 404 with an empty body.
                    var found = context.Request.Url.AbsolutePath == "/download/currentVersion.txt";
                    context.Response.StatusCode = found ? 200 : 404;
                    context.Response.OutputStream.Write(Encoding.UTF8.GetBytes(found ? Answer : ""));
                    context.Response.Close();
                }
            });
        }

        public void Dispose() => listener.Close();
    }

    private static string Active() => SceneManager.GetActiveScene().name;

    /// <summary>
    /// Loads the menu by build index and steps once so its objects' Start methods run before the
    /// caller looks at them.
    /// </summary>
    private static void BackToMainMenu()
    {
        SceneManager.LoadScene((int)SceneIndex.System_MainMenu);
        UnityHost.Step();
    }

    private static void Register(string email, string password, string repeat)
    {
        // The part of the email before '@' becomes the username, and the 0.1 s wait lets the
        // account request's callback finish before the caller asserts.
        Run("click Button_Register", "type InputF_Email " + email, "type InputF_Username " + email.Split('@')[0],
            "type InputF_Password1 " + password, "type InputF_Password2 " + repeat, "click Button_CreateAccount", "wait 0.1");
    }

    private static string Status() => Text("StatusMessage");

    /// <summary>
    /// Only accounts made in the current test appear, because GameTest deletes this file before
    /// each test; the root is read as an array of accounts.
    /// </summary>
    private static JsonElement Accounts() =>
        JsonDocument.Parse(File.ReadAllText(Environment.GetEnvironmentVariable("PLAYFAB_ACCOUNTS_FILE"))).RootElement;

    private static string OnAccount(string key)
    {
        string value = null;
        // The callback only runs during the next step; if it has not run by then, null is
        // returned.
        PlayFabClientAPI.GetUserData(new GetUserDataRequest(), r => value = r.Data[key].Value, null);
        UnityHost.Step();
        return value;
    }

    [Fact]
    public void UpdateCheckOffersTheServersNewerVersion()
    {
        // The trailing newline in the answer must not appear in the offered version.
        using var server = new UpdateServer("1.2.3\n");
        MainMenu();
        var display = Find("LoadingDisplay");
        // Before the first step the request is still out, so the loading text shows.
        Assert.Equal("Checking for update", Text("LoadingText"));
        UnityHost.Step();
        Assert.False(display.activeSelf);
        Assert.Equal("Download Version 1.2.3", Text("DownloadText"));
    }

    [Fact]
    public void RegisterCreatesTheAccountAndReturnsToLoginWithTheEmail()
    {
        MainMenu();
        Run("click Button_Register");
        var register = Find("RegisterPanel");
        // Going back to login must hide the panel again before the real registration.
        Run("click Button_BackToLogin");
        Assert.False(register.activeSelf);
        // Register clicks Button_Register first, reopening the panel; a successful create closes
        // it and copies the email into the login field.
        Register("ann@example.com", "secret1", "secret1");
        Assert.False(register.activeSelf);
        Assert.Equal("ann@example.com", Get<InputField>("InputF_Email_Login").text);
        var account = Accounts()[0];
        Assert.Equal("ann", account.GetProperty("Username").GetString());
        Assert.Equal("ann@example.com", account.GetProperty("ContactEmail").GetString());
    }

    [Fact]
    public void LoginRemembersAndSendsNewAccountsToCreationAndOthersToTheLobby()
    {
        MainMenu();
        Register("ann@example.com", "secret1", "secret1");
        // These calls use the session left by registration, so the account holds a wallet and a
        // mission statistic of 5 before the login reads them.
        PlayFabClientAPI.UpdateUserData(new UpdateUserDataRequest { Data = new Dictionary<string, string> { { "WalletId", "0xAB" } } }, null, null);
        PlayFabClientAPI.UpdatePlayerStatistics(new UpdatePlayerStatisticsRequest
        { Statistics = new List<StatisticUpdate> { new StatisticUpdate { StatisticName = "MissionProgress", Value = 5 } } }, null, null);
        Run("type InputF_Password_Login secret1", "toggle Toggle_RememberMe on", "click Button_Login", "wait 0.1");
        // A hidden login window with the mirror shown means an account without a display name was
        // sent to character creation.
        Assert.Equal(0, Get<CanvasGroup>("PlayFabWindow").alpha);
        Assert.True(Find("Mirror").activeSelf);
        Assert.Equal("0xAB", WalletManager.WalletID);
        // The MissionProgress statistic of 5 is copied into the local quest index.
        Assert.Equal(5, PlayerPrefs.GetInt("CurrentQuestIndex"));

        Run("type NicknameInput Annie", "click Button_SetNickname", "wait 1.1");
        // Clearing the device copy makes the lobby's name come from the account rather than from
        // PlayerPrefs.
        PlayerPrefs.SetString("MyAgentData", "");
        BackToMainMenu();
        // The extra step lets the menu restore the remembered login.
        UnityHost.Step();
        Assert.True(Get<Toggle>("Toggle_RememberMe").isOn);
        Assert.Equal("ann@example.com", Get<InputField>("InputF_Email_Login").text);
        // Remember-me keeps the email only; the password is neither refilled nor kept in
        // PlayerPrefs.
        Assert.Equal("", Get<TMP_InputField>("InputF_Password_Login").text);
        Assert.Equal("", PlayerPrefs.GetString("Password"));
        Run("type InputF_Password_Login secret1", "click Button_Login", "wait 0.1");
        // With the nickname now set, the same account goes straight to the lobby.
        Assert.Equal("Lobby", Active());
        Assert.Equal("Annie", SaveManager.MyAgentData.name);
    }

    [Fact]
    public void GuestLoginMakesOneAccountForThisDevice()
    {
        MainMenu();
        // A guest login makes an account keyed by the device identifier; being new, it goes to
        // character creation.
        Run("click Button_Guest", "wait 0.1");
        Assert.Equal(0, Get<CanvasGroup>("PlayFabWindow").alpha);
        Assert.True(Find("Mirror").activeSelf);
        WalletManager.SetWalletId("0xguest");
        // Two steps let the wallet reach the account before the local copy is cleared, so the
        // second login can only get it from the account.
        UnityHost.Step(2);
        PlayerPrefs.SetString("WalletId", "");
        BackToMainMenu();
        Run("click Button_Guest", "wait 0.1");
        Assert.Equal("0xguest", WalletManager.WalletID);
        // The second guest login reuses the first account instead of making another.
        Assert.Equal(1, Accounts().GetArrayLength());
        Assert.Equal(SystemInfo.deviceUniqueIdentifier, Accounts()[0].GetProperty("CustomId").GetString());
    }

    [Fact]
    public void StatusShowsTheTypesSpriteAndHidesAfterTwoSeconds()
    {
        MainMenu();
        // Each status type shows a sprite named after it.
        StatusText.Instance.StatusTextSet("Saved", StatusType.Success);
        var shown = Find("Status");
        Assert.Equal("Saved", Status());
        Assert.Equal("Success", Get<Image>("Status").sprite.name);
        // Traced: 1.95 s is just under the two-second display, so it still shows; 0.1 s more
        // passes 2 s and hides it.
        UnityHost.Wait(1.95f);
        Assert.True(shown.activeSelf);
        UnityHost.Wait(0.1f);
        Assert.False(shown.activeSelf);
    }

    [Fact]
    public void PasswordButtonTogglesThePasswordBetweenHiddenAndShown()
    {
        MainMenu();
        var field = Get<TMP_InputField>("InputF_Password_Login");
        // Gives the field a label to render into, which the assertions below read.
        field.textComponent = GameWorld.Text("Label", field.transform);
        Run("type InputF_Password_Login secret1");
        // One asterisk per character: the seven letters of secret1 give seven.
        Assert.Equal("*******", Text("Label"));
        Run("click Button_ShowPassword");
        Assert.Equal("secret1", Text("Label"));
        Run("click Button_ShowPassword");
        Assert.Equal("*******", Text("Label"));
    }

    [Fact]
    public void CharacterCreationSavesNameAndLookThenLoadsTheLobby()
    {
        MainMenu();
        Run("click Button_Guest", "wait 0.1");
        var editor = Find("EditorContainer");
        var loading = Find("LoadingPanel").transform.GetChild(0).gameObject;
        // Guest login opens the editor; setting the nickname shows the login message and starts a
        // delayed scene load.
        Run("type NicknameInput Anna", "click Button_SetNickname");
        Assert.Equal("Logging in", Status());
        // Traced: at 0.9 s the menu is still active; by 1.05 s the lobby has loaded, with the
        // loading panel's first child shown.
        UnityHost.Wait(0.9f);
        Assert.Equal("MainMenu", Active());
        UnityHost.Wait(0.15f);
        Assert.False(editor.activeSelf);
        Assert.True(loading.activeSelf);
        Assert.Equal("Lobby", Active());
        // The same name and a look must be in both the device copy and the account's AgentData
        // value.
        foreach (var saved in new[] { SaveManager.MyAgentData, AgentData.Deserialize(OnAccount("AgentData")) })
        {
            Assert.Equal("Anna", saved.name);
            Assert.NotNull(saved.appearance);
        }
    }

    [Fact]
    public void ProfileGeneratesDataFromTheNameAndOnlyThenStarts()
    {
        // Builds a profile panel by hand: a name field, a gender switch and two buttons wired to
        // the panel's methods.
        GameWorld.Start();
        var look = new SaveCustomizationModel { hairSelected = new SaveItemInfo("HAIR_02_Long", 0, 0) };
        SaveManager.MyAgentData = new AgentData("Old", look);
        ProfilePanel panel = null;
        SwitchManager gender = null;
        Scene(() =>
        {
            var root = GameWorld.Go("ProfilePanel");
            panel = GameWorld.Add<ProfilePanel>(root, "nameInput", GameWorld.Field("NameInput", root.transform));
            gender = GameWorld.Add<SwitchManager>(GameWorld.Go("GenderSwitch", root.transform));
            GameWorld.Button("Button_Generate", root.transform, panel.OnGenerateButton);
            GameWorld.Button("Button_Start", root.transform, panel.StartGame);
        });
        // With the name field empty, generate and start change nothing: the old data stays and no
        // scene loads.
        Run("click Button_Generate", "click Button_Start");
        Assert.Equal("Old", SaveManager.MyAgentData.name);
        Assert.Equal("Test", Active());

        // Sets the switch and calls the handler the switch would call; the assertion below shows
        // it selects Male.
        gender.isOn = true;
        Call(panel, "ToggleValueChanged", gender);
        Run("type NameInput Bob", "click Button_Generate", "click Button_Start");
        var data = SaveManager.MyAgentData;
        // The new data keeps the hair of the look saved before, so generation starts from the
        // existing appearance.
        Assert.Equal(("Bob", Gender.Male, "HAIR_02_Long"), (data.name, data.gender, data.appearance.hairSelected.itemKey));
        Assert.Equal("PriveVia Building", Active());
    }

    [Fact]
    public void PlayerDataIsSavedOnDeviceAndAccountAndReadBack()
    {
        MainMenu();
        // Before any login the data holds the default name UNDEFINED.
        Assert.Equal("UNDEFINED", SaveManager.MyAgentData.name);
        Run("click Button_Guest", "wait 0.1");
        // Issues an existence check; the step lets its account request return.
        SaveManager.IsUserDataExist();
        UnityHost.Step();
        // A key holding '|' must come back unchanged from both the device copy and the account.
        var look = new SaveCustomizationModel { hairSelected = new SaveItemInfo("HAIR_02|Long", 2, 0.5f) };
        SaveManager.MyAgentData = new AgentData("Zoe", look) { gender = Gender.Female };
        UnityHost.Step();
        // Right after saving, the check still answers false; after one more step the saved data is
        // found.
        Assert.False(SaveManager.IsUserDataExist());
        UnityHost.Step();
        Assert.True(SaveManager.IsUserDataExist());
        foreach (var saved in new[] { SaveManager.MyAgentData, AgentData.Deserialize(OnAccount("AgentData")) })
        {
            Assert.Equal(("Zoe", Gender.Female), (saved.name, saved.gender));
            Assert.Equal(("HAIR_02|Long", 2, 0.5f), (saved.appearance.hairSelected.itemKey,
                saved.appearance.hairSelected.colorIndexSelected, saved.appearance.hairSelected.sliderValueSelected));
        }
    }

    // ---------- faults ----------

    [Fact]
    public void UpdateCheckHidesOnSameOrUnreadableVersionAndDownloadOpensThePage()
    {
        // Starts with an empty answer; each loop pass sets its answer before the menu loads and
        // the check runs.
        using var server = new UpdateServer("");
        GameWorld.Start();
        // The same version, an unreadable one and one with four parts all hide the checker once
        // the request returns.
        foreach (var answer in new[] { "1.0.0", "version 2", "1.2.3.4" })
        {
            server.Answer = answer;
            BackToMainMenu();
            var checker = Find("UpdateChecker");
            UnityHost.Step();
            Assert.False(checker.activeSelf);
        }
        // The unreadable answer is logged together with the server's text.
        Assert.True(Logged("Couldn't check the new version. Server response: \nversion 2"));
        server.Answer = "0.9.0";
        BackToMainMenu();
        // The wait lets the update request finish before the download button is pressed; the host
        // logs the page it opens.
        Run("wait 0.1", "click Button_Download");
        Assert.True(Logged("OpenURL: https://www.vendor.example/download/lastest"));
    }

    [Fact]
    public void RegisterRefusesDifferentPasswordsAndAUsedEmail()
    {
        MainMenu();
        Register("ann@example.com", "secret1", "secret1");
        // Mismatched passwords are refused before the email is checked; this email differs from
        // the first only in case.
        Register("ANN@example.com", "secret2", "secret3");
        Assert.Equal("Passwords do not match", Status());
        Run("type InputF_Password2 secret2", "click Button_CreateAccount", "wait 0.1");
        // With the repeat fixed, the case-differing email is refused as existing, so emails
        // compare without regard to case.
        Assert.Equal("ErrorData: Email address already exists", Status());
        Assert.True(Find("RegisterPanel").activeSelf);
        Assert.Equal(1, Accounts().GetArrayLength());
    }

    [Fact]
    public void WrongPasswordShowsTheErrorForgetsUnrememberedLoginAndANamedAccountWithoutDataStarts()
    {
        MainMenu();
        Register("ann@example.com", "secret1", "secret1");
        // A stored password must be wiped by a failed login when remember-me is off.
        PlayerPrefs.SetString("Password", "secret1");
        Run("type InputF_Password_Login secret2", "click Button_Login", "wait 0.1");
        Assert.Equal("ErrorData: Invalid email address or password", Status());
        // Alpha 1 means the login window stays on screen after the error.
        Assert.Equal(1, Get<CanvasGroup>("PlayFabWindow").alpha);
        Assert.Equal("", PlayerPrefs.GetString("Password"));
        // A named account whose creation stopped before its data was saved starts from its name.
        PlayFabClientAPI.UpdateUserTitleDisplayName(new UpdateUserTitleDisplayNameRequest { DisplayName = "Annie" }, null, null);
        Run("type InputF_Password_Login secret1", "click Button_Login", "wait 0.1");
        Assert.Equal("Lobby", Active());
        Assert.Equal("Annie", SaveManager.MyAgentData.name);
    }

    [Fact]
    public void NicknameRefusesTakenEmptyShortAndLongNames()
    {
        MainMenu();
        // Makes another account named Taken; the guest login below switches to a new account, so
        // the name belongs to someone else.
        PlayFabClientAPI.LoginWithCustomID(new LoginWithCustomIDRequest { CustomId = "other", CreateAccount = true }, null, null);
        PlayFabClientAPI.UpdateUserTitleDisplayName(new UpdateUserTitleDisplayNameRequest { DisplayName = "Taken" }, null, null);
        Run("click Button_Guest", "wait 0.1", "type NicknameInput Taken", "click Button_SetNickname");
        Assert.Equal("Nickname already taken", Status());
        // An empty name shows the short-name message, yet after the wait the data holds a
        // generated Player# name with four digits.
        Run("type NicknameInput ", "click Button_SetNickname", "wait 1.1");
        Assert.Equal("Nickname too short", Status());
        Assert.Matches("^Player#\\d{4}$", SaveManager.MyAgentData.name);
        // Three letters and thirteen characters both show the same message; twelve characters are
        // accepted below.
        foreach (var name in new[] { "Ann", "Annabelle1234" })
        {
            Run("type NicknameInput " + name, "click Button_SetNickname", "wait 1.1");
            Assert.Equal("Nickname too short", Status());
        }
        Run("type NicknameInput Annabelle123", "click Button_SetNickname", "wait 1.1");
        Assert.Equal("Lobby", Active());
    }

    [Fact]
    public void DataWithoutLookOrAccountStaysOnTheDevice()
    {
        MainMenu();
        // Nobody is logged in, so the account write fails while the device copy keeps the data,
        // including its missing appearance.
        SaveManager.MyAgentData = new AgentData("Solo") { gender = Gender.Female };
        UnityHost.Step();
        var saved = SaveManager.MyAgentData;
        Assert.Equal(("Solo", Gender.Female), (saved.name, saved.gender));
        Assert.Null(saved.appearance);
        Assert.True(Logged("/Client/UpdateUserData: Must be logged in"));
    }
}
