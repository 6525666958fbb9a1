/*
 * Checks the quest chain in the lobby: the quest panel's text, how each mission kind advances only
 * on its own event, and the reach and timed missions. It also checks that progress is kept in
 * PlayerPrefs and sent to the account's MissionProgress statistic, and that the wallet is asked
 * for at the last mission. Quest writes the index and the timed mission's saved seconds before
 * loading the lobby, because the lobby reads them when it starts. Account registers a login first
 * in the tests that check what reaches the account.
 */
using System;
using System.Linq;
using Fusion;
using PlayFab;
using PlayFab.ClientModels;
using UnityEngine;
using Xunit;

public class MissionTests : GameTest
{
    static bool Shown(string name) => UnityEngine.Object.FindObjectsOfType<Transform>().Any(t => t.name == name);

    static void Account() => PlayFabClientAPI.RegisterPlayFabUser(new() { Email = "a@b.c", Password = "secret1" }, null, null);

    static void Quest(int index, float progress = 0)
    {
        PlayerPrefs.SetInt("CurrentQuestIndex", index);
        PlayerPrefs.SetFloat("QuestProgress8", progress);
        Lobby();
    }

    static void Panel(string mission, string count, string progress)
    {
        Assert.Equal(mission, Text("MissionText"));
        Assert.Equal(count, Text("QuestCount"));
        Assert.Equal(progress, Text("ProgressText"));
    }

    [Fact]
    public void MissionsRunInOrderFromTheSavedIndexAndReportTheIndex()
    {
        Account();
        Quest(6);
        var fired = -1;
        GameEvents.onQuestIndexUpdated += i => fired = i;
        // Index 6 is the seventh of eight missions, so the count reads 7/8.
        Panel("Reach the rooftop", "7/8", "0/1");
        // Moving 100 along x reaches the rooftop place, which advances to the timed mission and
        // raises index 7.
        Run("move 100 0 0");
        Panel("Stay five seconds", "8/8", "0/5");
        Assert.Equal(7, fired);
        Run("wait 2.5");
        // Whole seconds are shown: 2.5 s reads 2/5.
        Assert.Equal("2/5", Text("ProgressText"));
        // Traced: 2.5 + 3 = 5.5 s passes five, so the chain ends with index 8 saved and raised.
        Run("wait 3");
        Assert.False(Shown("QuestPanel"));
        Assert.Equal(8, PlayerPrefs.GetInt("CurrentQuestIndex"));
        Assert.Equal(8, fired);
        var stat = 0;
        PlayFabClientAPI.GetPlayerStatistics(new(), r => stat = r.Statistics.Single(s => s.StatisticName == "MissionProgress").Value, null);
        // Two steps let the statistic read return.
        UnityHost.Step(2);
        Assert.Equal(8, stat);
    }

    [Fact]
    public void EachMissionKindAdvancesOnlyOnItsOwnEvent()
    {
        Quest(0);
        // One entry per event-driven mission, in order; the gesture mission needs two different
        // gestures, and the collect mission needs two events.
        Action[] kinds =
        {
            () => { GameEvents.Fire_onGestureAnimation("Wave"); GameEvents.Fire_onGestureAnimation("Wave"); },
            GameEvents.Fire_onChatTexted, GameEvents.Fire_onDressUsed, GameEvents.Fire_onCollected,
            GameEvents.Fire_onCarUsed, GameEvents.Fire_onBuyMetalandUsed, () => GameEvents.Fire_onReachPlace(1)
        };
        for (var i = 0; i < kinds.Length; i++)
        {
            // Firing every other kind first must leave the count unchanged.
            foreach (var other in kinds.Where((_, j) => j != i))
                other();
            Assert.Equal(i + 1 + "/8", Text("QuestCount"));
            kinds[i]();
            // These two need a second event: repeating Wave only gives 1/2, so the gesture mission
            // finishes on Dance.
            if (i is 0 or 3)
            {
                Assert.Equal("1/2", Text("ProgressText"));
                (i == 0 ? () => GameEvents.Fire_onGestureAnimation("Dance") : kinds[i])();
            }
        }
        // With all seven done, only the timed mission remains.
        Assert.Equal("8/8", Text("QuestCount"));
    }

    [Fact]
    public void GesturesPlayedBeforeARestartStillCount()
    {
        Quest(0);
        GameEvents.Fire_onGestureAnimation("Wave");
        // Reloading the lobby keeps the counted Wave, so Dance finishes the gesture mission.
        Quest(0);
        GameEvents.Fire_onGestureAnimation("Dance");
        Assert.Equal("2/8", Text("QuestCount"));
    }

    [Fact]
    public void ReachCountsOnlyItsPlaceEnteredByTheLocalAvatar()
    {
        Quest(6);
        // A different place id and another Player-tagged object at the rooftop both leave the
        // count at 7/8.
        GameEvents.Fire_onReachPlace(2);
        var other = GameWorld.Go("OtherAvatar");
        other.tag = "Player";
        other.AddComponent<BoxCollider>();
        other.AddComponent<NetworkObject>();
        other.transform.position = new Vector3(100, 0, 0);
        UnityHost.Step(2);
        Assert.Equal("7/8", Text("QuestCount"));
        Run("move 100 0 0");
        Assert.Equal("8/8", Text("QuestCount"));
    }

    [Fact]
    public void TimeMissionResumesFromSavedSecondsAndEndsAtTheMaximum()
    {
        Quest(7, 3);
        Assert.Equal("3/5", Text("ProgressText"));
        // Traced: 3 + 2.1 = 5.1 s ends the mission, and the saved seconds stop at 5.
        Run("wait 2.1");
        Assert.Equal(8, PlayerPrefs.GetInt("CurrentQuestIndex"));
        Assert.Equal(5, PlayerPrefs.GetFloat("QuestProgress8"));
    }

    [Fact]
    public void MissionIndexPastEightHidesThePanels()
    {
        Quest(9);
        Assert.False(Shown("QuestPanel"));
        Assert.False(Shown("WalletPanel"));
    }

    [Fact]
    public void WalletIsAskedAtTheLastMissionAndKeptOnDeviceAndAccount()
    {
        Account();
        // Traced: 4.5 saved seconds plus 1.1 reach five, ending the last mission and only then
        // showing the wallet panel.
        Quest(7, 4.5f);
        Assert.False(Shown("WalletPanel"));
        Run("wait 1.1");
        Assert.True(Shown("WalletPanel"));
        Run("type WalletInput 0xAB12", "click Button_SubmitWallet");
        Assert.Equal("0xAB12", WalletManager.WalletID);
        // Wiping PlayerPrefs leaves the account as the only copy of the wallet, so the login must
        // bring it back.
        PlayerPrefs.DeleteAll();
        PlayerPrefs.SetInt("CurrentQuestIndex", 8);
        MainMenu();
        Run("type InputF_Email_Login a@b.c", "type InputF_Password_Login secret1", "click Button_Login", "wait 1");
        Assert.Equal("0xAB12", WalletManager.WalletID);
        Lobby();
        // Back in the lobby with the wallet known, the panel stays hidden.
        Assert.False(Shown("WalletPanel"));
    }
}
