/*
 * Most tests first write an agent and a quest index into PlayerPrefs through Save, so the lobby
 * loads with that mission current, and Play then hands back the player's agent. They move the
 * player to fixed x positions where lobby objects or objects placed with Put sit, and press keys
 * through Run. UnityHost then advances frames or seconds before the tests read back prompts,
 * texts, animator flags, enabled cameras and PlayerPrefs. F reads private fields by reflection to
 * reach the earphone's audio sources. The door and scenery tests build their own small scenes with
 * Scene instead of loading the lobby.
 */
using System;
using System.Linq;
using Cinemachine;
using DorveBex.Kekos.CharacterEditorScene.Customization;
using DorveBex.Kekos.Models;
using Photon.Voice.Unity;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Playing in the lobby: interacting, interactables, gestures and stats, the car, chat, voice, music, doors, scenery.
/// </summary>
public class WorldTests : GameTest
{
    /// <summary>
    /// This prompt is on screen only while the agent is in a stat that E can leave, so tests use it
    /// to tell leavable stats apart.
    /// </summary>
    const string Leave = "\"E\" to leave";

    /// <summary>
    /// The quest index picks the current mission; in these tests, 1 shows the chat mission, 3
    /// counts coins, 4 is completed by the car tour, and 5 is completed at the land slot.
    /// </summary>
    static void Save(int quest)
    {
        PlayerPrefs.SetString("MyAgentData", new AgentData("Ann", new SaveCustomizationModel()).Serialize());
        PlayerPrefs.SetInt("CurrentQuestIndex", quest);
    }

    static Agent Play(int quest = 0)
    {
        Save(quest);
        Lobby();
        return Player.Instance.mAgent;
    }

    static bool Shown(string name) => UnityEngine.Object.FindObjectsOfType<Transform>().Any(t => t.name == name);

    static bool Says(string text) => UnityEngine.Object.FindObjectsOfType<TMP_Text>().Any(t => t.text == text);

    static bool Cam(CameraMode mode) => Get<CinemachineVirtualCamera>(mode.ToString()).enabled;

    static CanvasGroup Prompt => Get<CanvasGroup>("InteractPanel");

    /// <summary>
    /// GetField returns null for an unknown name, so a mistyped field fails here with a
    /// NullReferenceException.
    /// </summary>
    static T F<T>(object target, string field) => (T)target.GetType().GetField(field, All).GetValue(target);

    static AudioSource Music => F<AudioSource>(Get<Earphone>("Earphone"), "musicSource");

    /// <summary>
    /// Same set-up as a lobby interactable: Interactable layer, position x along the X axis, box
    /// collider, and panelPos on itself after the given pairs.
    /// </summary>
    static T Put<T>(string name, float x, params object[] fields) where T : Interactable
    {
        var go = GameWorld.Go(name);
        go.transform.position = new Vector3(x, 0, 0);
        go.layer = Layers.Interactable;
        GameWorld.Add<BoxCollider>(go);
        return GameWorld.Add<T>(go, fields.Concat(new object[] { "panelPos", go.transform }).ToArray());
    }

    [Fact]
    public void PromptShowsAtTheAnchorInFrontOfTheCameraRootOutsideStatsAndEUsesIt()
    {
        Save(0);
        Load(SceneIndex.System_Lobby);
        Assert.Equal(0, Prompt.alpha);
        UnityHost.Step(5);
        // The camera is placed behind the spot at x 80 where the land slot is reached, so the
        // prompt anchor projects to a known screen point.
        Camera.main.transform.position = new Vector3(80, 1.5f, -10);
        Run("move 80 0 -1");
        Assert.Equal(1, Prompt.alpha);
        Assert.Equal("\"E\" to Buy this area", Text("InteractText"));
        Assert.True(Prompt.transform.position == new Vector3(960, 540, 10));
        // Stepping to z 1 takes the slot out of reach and the prompt hides.
        Run("move 80 0 1");
        Assert.Equal(0, Prompt.alpha);
        // Back in reach, a gesture stat hides the prompt until its animation ends.
        Run("move 80 0 -1", "key G", "click Button_Wave");
        Assert.Equal(0, Prompt.alpha);
        Run("animation-end");
        Assert.Equal(1, Prompt.alpha);
        Assert.False(Shown("DomainPanel"));
        Run("key E");
        Assert.True(Shown("DomainPanel"));
    }

    [Fact]
    public void LandSlotFiresTheBuyEventAndItsDomainCheckerOpensTheSite()
    {
        Play(5);
        // Using the slot completes quest 5 and opens the domain panel with the slot's domain.
        Run("move 80 0 -1", "key E");
        Assert.Equal("Reach the rooftop", Text("MissionText"));
        Assert.Equal("vendor.example", Text("Domain"));
        // Confirming opens the site and closes the panel.
        Run("click Button_ConfirmDomain");
        Assert.True(Logged("OpenURL: http://mint.vendor.example"));
        Assert.False(Shown("DomainPanel"));
        var slot = Get<SoldableSlot>("LandSlot");
        slot.SetSold(true);
        Assert.True(Shown("SoldMarker"));
        slot.SetSold(false);
        Assert.False(Shown("SoldMarker"));
    }

    [Fact]
    public void CollectingACoinSavesItCountsItAndKeepsItGoneAfterARestart()
    {
        Play(3);
        Run("move 40 0 -1", "key E");
        Assert.False(Shown("Coin1"));
        // Collection is stored under IsCollected plus the coin's id with value 1, which keeps
        // Coin1 hidden after the lobby reloads.
        Assert.Equal(1, PlayerPrefs.GetInt("IsCollected11111"));
        Assert.Equal("1/2", Text("ProgressText"));
        SceneManager.LoadScene((int)SceneIndex.System_Lobby);
        UnityHost.Step(5);
        Assert.False(Shown("Coin1"));
        Assert.True(Shown("Coin2"));
        // Collecting the second coin and then using the car moves the quest on to the land
        // mission.
        Run("move 44 0 -1", "key E");
        GameEvents.Fire_onCarUsed();
        Assert.Equal("Buy a piece of land", Text("MissionText"));
    }

    [Fact]
    public void CoinsShowOnlyOnceTheCollectMissionIsCurrent()
    {
        Play(2);
        Assert.False(Shown("Coin1"));
        // With quest 2, the coins stay hidden until E at x 20 makes collecting them the current
        // mission.
        Run("move 20 0 -1", "key E");
        Assert.Equal("Collect the two coins", Text("MissionText"));
        Assert.True(Shown("Coin1") && Shown("Coin2"));
    }

    [Fact]
    public void InteractablesNameTheirActionAndDoIt()
    {
        Play();
        var used = 0;
        Put<ComingSoonInteractable>("Soon", 120);
        Put<InteractEvent>("Lever", 140).onInteract.AddListener(() => used++);
        Put<NFTInteract>("Nft", 160, "NFT_INTERACTABLE_NAME", "Ape", "domainName", "ape.example", "websiteUrl", "http://ape.example");
        var icon = Put<SocialIcon>("Icon", 180, "_url", "http://x.example", "_socialType", SocialType.Twitter);
        // The coming-soon text appears within 0.9 s and is gone by 1.9 s.
        Run("move 120 0 -1", "key E");
        UnityHost.Wait(0.9f);
        Assert.True(Says("Coming Soon!"));
        UnityHost.Wait(1f);
        Assert.False(Says("Coming Soon!"));
        Run("move 140 0 -1", "key E");
        Assert.Equal(1, used);
        Run("move 160 0 -1");
        // The prompt is the Check action followed directly by the NFT's name field.
        Assert.Equal("\"E\" to CheckApe", Text("InteractText"));
        Run("key E");
        Assert.Equal("ape.example", Text("Domain"));
        // An agent other than the player using the icon leaves the domain panel as it was.
        icon.OnInteract(GameWorld.Add<Agent>(GameWorld.Go("Bot")));
        Assert.Equal("ape.example", Text("Domain"));
        Run("move 180 0 -1");
        Assert.Equal("\"E\" to Go to Twitter", Text("InteractText"));
        Run("key E");
        Assert.Equal("Twitter", Text("Domain"));
        Assert.Equal("http://x.example", Text("Website"));
        Run("click Button_ConfirmDomain");
        Assert.True(Logged("OpenURL: http://x.example"));
        Assert.False(Shown("DomainPanel"));
    }

    [Fact]
    public void GesturePanelTogglesByItsKeyClosesByBackAndHoldsOpenInHoldMode()
    {
        Play();
        Run("key G");
        Assert.True(Shown("Animations"));
        Run("key G");
        Assert.False(Shown("Animations"));
        Run("key G", "click Button_Back");
        Assert.False(Shown("Animations"));
        // Turning KeyDown off switches the panel to hold mode, where it stays open only while G is
        // held.
        Get<AnimationPanel>("AnimationPanel").KeyDown = false;
        Run("hold G");
        Assert.True(Shown("Animations"));
        Run("release G");
        Assert.False(Shown("Animations"));
    }

    [Fact]
    public void GestureGrowsAndDescribesItselfOnHoverAndPlaysOnceOnClick()
    {
        var agent = Play();
        Run("key G");
        var wave = Get<AnimationPart>("Button_Wave");
        wave.OnPointerEnter(null);
        // Within 0.6 s of hovering, the button grows to 1.2 and shows its description; leaving
        // undoes both.
        UnityHost.Wait(0.6f);
        Assert.True(wave.transform.localScale == Vector3.one * 1.2f);
        Assert.Equal("Waves a hand", Text("AnimationDescription"));
        wave.OnPointerExit(null);
        UnityHost.Wait(0.6f);
        Assert.True(wave.transform.localScale == Vector3.one);
        Assert.Equal("", Text("AnimationDescription"));
        // A click closes the panel, sets Wave with root motion and counts toward the 1/2 progress.
        Run("click Button_Wave");
        Assert.False(Shown("Animations"));
        Assert.True(agent.mAnimator.GetBool("Wave") && agent.mAnimator.applyRootMotion);
        Assert.Equal("1/2", Text("ProgressText"));
        Run("animation-end");
        Assert.False(agent.mAnimator.GetBool("Wave") || agent.isInStat);
    }

    [Fact]
    public void FixedPositionStatMovesThereUntilELeavesThenReturnsAndRunsItsEndAction()
    {
        var agent = Play();
        var start = agent.transform.position;
        var ended = 0;
        // The stat moves the agent to (3, 0, 3) facing 90 degrees about Y, and onEndAction is
        // counted when it ends.
        agent.StatEnter(new AgentStat("Sit", new PosRot(new Vector3(3, 0, 3), Quaternion.Euler(new Vector3(0, 90, 0)))) { onEndAction = () => ended++ });
        UnityHost.Wait(0.6f);
        Assert.True(agent.transform.position == new Vector3(3, 0, 3));
        Assert.InRange(agent.transform.eulerAngles.y, 89.9f, 90.1f);
        Assert.True(agent.mAnimator.GetBool("Sit") && agent.mAnimator.applyRootMotion);
        // While seated, FreeLook replaces the third-person camera, and the leave prompt is shown.
        Assert.True(Cam(CameraMode.FreeLook) && !Cam(CameraMode.ThirdPerson));
        Assert.True(Says(Leave));
        Run("key E");
        // Within 0.8 s of E, the agent is back at its start, the animator flags are cleared and
        // the third-person camera returns.
        UnityHost.Wait(0.8f);
        Assert.True(agent.transform.position == start);
        Assert.False(agent.mAnimator.GetBool("Sit") || agent.mAnimator.applyRootMotion);
        Assert.True(Cam(CameraMode.ThirdPerson) && !Cam(CameraMode.FreeLook));
        Assert.False(Says(Leave));
        Assert.Equal(1, ended);
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void AnimationEndEndsOnlyAOneShotStatAndASecondExitOnlyWarns(bool continuous)
    {
        var agent = Play();
        var ended = 0;
        // A continuous stat shows the leave prompt and switches camera; a one-shot does neither.
        agent.StatEnter(new AgentStat("Wave", continuous) { onEndAction = () => ended++ });
        Assert.Equal(continuous, Says(Leave));
        Assert.Equal(continuous, !Cam(CameraMode.ThirdPerson));
        // Only the one-shot ends on animation-end; for it, the later StatExit just logs a warning,
        // and the end action runs once either way.
        Run("animation-end");
        Assert.Equal(continuous, agent.isInStat);
        agent.StatExit();
        Assert.Equal(!continuous, Logged("wasn't in state"));
        Assert.Equal(1, ended);
    }

    [Fact]
    public void CarSeatsThePlayerAndOnCRunsTheTourWithMusicWithoutInteracting()
    {
        var agent = Play(4);
        var car = Find("Car").transform;
        // The car bobs on its own: its height changes within 0.25 s.
        var y = car.position.y;
        UnityHost.Wait(0.25f);
        Assert.NotEqual(y, car.position.y);
        Run("move 60 0 -1");
        var sat = agent.transform.position;
        // E at the car parents the agent to the seat and switches to the wide view.
        Run("key E");
        Assert.Same(Find("Seat").transform, agent.transform.parent);
        Assert.True(Says("Press C to start tour"));
        Assert.True(Cam(CameraMode.WideView) && !Cam(CameraMode.FreeLook));
        // C starts the tour, which completes quest 4 and swaps the music to the car clip.
        Run("key C");
        Assert.Equal("Buy a piece of land", Text("MissionText"));
        Assert.Equal("CarMusic", Music.clip.name);
        UnityHost.Wait(1f);
        // After one second the car has moved along Z and the agent still sits on the seat.
        Assert.True(car.position.x == 60 && car.position.z > 15);
        Assert.InRange(Vector3.Distance(Find("Seat").transform.position, agent.transform.position), 0, 1e-3f);
        // E during the tour doesn't take the agent out of its stat.
        Run("key E");
        Assert.True(agent.isInStat);
        // By about 3.5 s into the tour the ambience plays again.
        UnityHost.Wait(2.5f);
        Assert.Equal("Ambience", Music.clip.name);
        // After the tour, E unparents the agent, which is back where it sat down within 0.5 s.
        Run("key E");
        Assert.False(agent.isInStat);
        Assert.Null(agent.transform.parent);
        UnityHost.Wait(0.5f);
        Assert.InRange(Vector3.Distance(sat, agent.transform.position), 0, 1e-3f);
    }

    [Fact]
    public void ChatOpensOnEnterAndSendsABubbleForThreeSecondsFromTheLastMessage()
    {
        Play(1);
        // Opening the chat and sending nothing closes it without a bubble and leaves the chat
        // mission current.
        Run("key Return", "key Return");
        Assert.False(Shown("ChatInput") || Shown("Bubble"));
        Assert.Equal("Write in the chat", Text("MissionText"));
        Run("key Return");
        Assert.True(Shown("ChatInput"));
        Run("type ChatInput Hi", "key Return");
        Assert.False(Shown("ChatInput"));
        Assert.Equal("Hi", Text("BubbleText"));
        Assert.Equal("Wear new clothes", Text("MissionText"));
        UnityHost.Wait(2);
        // The bubble time restarts with each message: Again is sent at 2 s, still shown at 4 s and
        // gone by 5.2 s.
        Run("key Return", "type ChatInput Again", "key Return");
        UnityHost.Wait(2);
        Assert.Equal("Again", Text("BubbleText"));
        UnityHost.Wait(1.2f);
        Assert.False(Shown("Bubble"));
    }

    [Fact]
    public void VoiceTransmitsWhileVIsHeldInPushToTalkAndAlwaysOtherwise()
    {
        // The preference is set before the lobby loads so that push-to-talk is on from the start.
        PlayerPrefs.SetString("Switch_PushToTalk", "true");
        Play();
        var recorder = Get<Recorder>("Recorder");
        var light = Get<Image>("VoiceHighlight");
        Assert.False(recorder.TransmitEnabled || light.enabled);
        Run("hold V");
        Assert.True(recorder.TransmitEnabled && light.enabled);
        Run("release V");
        Assert.False(recorder.TransmitEnabled || light.enabled);
        // Turning the preference off is picked up within one step, and after that the recorder
        // transmits without V.
        PlayerPrefs.SetString("Switch_PushToTalk", "false");
        UnityHost.Step();
        Assert.True(recorder.TransmitEnabled && light.enabled);
    }

    [Fact]
    public void AutomaticDoorOpensOverItsTimeWhileAPlayerIsInItsBoxAndThenCloses()
    {
        Scene(() =>
        {
            var door = GameWorld.Go("Door");
            door.transform.position = new Vector3(5, 0, 0);
            // The door's own box is 4 units wide around x 5, so the visitor at x 20 starts outside
            // it.
            GameWorld.Add<BoxCollider>(door).size = new Vector3(4, 4, 4);
            var leaf = GameWorld.Go("Leaf", door.transform);
            GameWorld.Add<BoxCollider>(leaf);
            var open = GameWorld.Go("Open", door.transform);
            open.transform.localPosition = new Vector3(0, 0, 2);
            // DoorTransformData is a non-public nested type, so it is created by reflection and
            // put into an array of its own element type to match the doorDatas field.
            var data = Activator.CreateInstance(typeof(AutomaticDoor).GetNestedType("DoorTransformData", All), true);
            UnityHost.SetField(data, "door", leaf.transform);
            UnityHost.SetField(data, "doorOpenTransform", open.transform);
            var datas = Array.CreateInstance(data.GetType(), 1);
            datas.SetValue(data, 0);
            GameWorld.Add<AgentSensor>(door);
            GameWorld.Add<AutomaticDoor>(door, "doorDatas", datas);
            var visitor = GameWorld.Go("Visitor");
            visitor.tag = "Player";
            visitor.transform.position = new Vector3(20, 0, 0);
            GameWorld.Add<BoxCollider>(visitor);
        });
        var leaf = Find("Leaf").transform;
        var visitor = Find("Visitor").transform;
        UnityHost.Step(5);
        Assert.True(leaf.position == new Vector3(5, 0, 0));
        visitor.position = new Vector3(5, 0, 1);
        UnityHost.Step(5);
        // Trace: 0.3 s after the visitor enters, the leaf is about halfway along the 2-unit
        // opening, and its collider is off while it moves.
        UnityHost.Wait(0.3f);
        Assert.InRange(leaf.position.z, 0.5f, 1.5f);
        Assert.False(leaf.GetComponent<Collider>().enabled);
        // By 0.7 s the leaf has reached the open point and its collider is on again.
        UnityHost.Wait(0.4f);
        Assert.True(leaf.position == new Vector3(5, 0, 2));
        Assert.True(leaf.GetComponent<Collider>().enabled);
        visitor.position = new Vector3(20, 0, 0);
        UnityHost.Step(5);
        // Within 0.7 s of the visitor leaving the box, the leaf is back at its closed position.
        UnityHost.Wait(0.7f);
        Assert.True(leaf.position == new Vector3(5, 0, 0));
    }

    [Fact]
    public void EarphonePlaysAmbienceThenTheEventsMusicAndOneShotClips()
    {
        Play();
        var sfx = F<AudioSource>(Get<Earphone>("Earphone"), "sfxSource");
        Assert.Equal("Ambience", Music.clip.name);
        var song = GameWorld.Blank<AudioClip>("Song", "length", 30f);
        // Event music replaces the ambience on the music source, and stopping it brings the
        // ambience back.
        GameEvents.Fire_onMusicPlay(song);
        Assert.Same(song, Music.clip);
        Assert.True(Music.isPlaying);
        GameEvents.Fire_onMusicStop();
        Assert.Equal("Ambience", Music.clip.name);
        // One-shot clips play on the separate sfx source, so the music clip stays as it was.
        Earphone.PlayClip(GameWorld.Blank<AudioClip>("Ding", "length", 1f));
        Assert.True(sfx.isPlaying);
        Assert.Equal("Ambience", Music.clip.name);
    }

    [Fact]
    public void SceneryRotatesChangesLightsShowsTheHourAndWavesTheHand()
    {
        // The hour is read before and after set-up so that a minute turning over during the test
        // still matches.
        var before = DateTime.Now.ToString("HH:mm");
        Scene(() =>
        {
            GameWorld.Add<RotateObject>(GameWorld.Go("Fan"), "speed", 90f);
            var lamp = GameWorld.Go("Lamp");
            GameWorld.Add<StateLight>(lamp, "meshRenderer", GameWorld.Add<MeshRenderer>(lamp));
            GameWorld.Add<ShowHour>(GameWorld.Text("Clock", null).gameObject);
            var hand = GameWorld.Go("Hand");
            GameWorld.Add<Animator>(hand);
            GameWorld.Add<vrvidcpishake>(hand);
        });
        UnityHost.Step();
        Assert.Contains(Text("Clock"), new[] { before, DateTime.Now.ToString("HH:mm") });
        var light = Get<MeshRenderer>("Lamp").material;
        var first = light.GetColor("_EmissionColor");
        Assert.Equal(2, first.a);
        var fan = Find("Fan").transform;
        var angle = fan.eulerAngles.z;
        var hand = Get<Animator>("Hand");
        UnityHost.Wait(1);
        // At a speed of 90 the fan turns about 90 degrees about Z in one second.
        Assert.InRange(fan.eulerAngles.z - angle, 89.9f, 90.1f);
        Assert.False(hand.GetBool("Hand"));
        // The hand's Hand flag is set by 2.2 s, and by then the lamp's emission color has changed.
        UnityHost.Wait(1.2f);
        Assert.True(hand.GetBool("Hand"));
        Assert.NotEqual(first.r, light.GetColor("_EmissionColor").r);
        hand.SetBool("Hand", false);
        // After the flag is cleared it stays false for 3.7 s and is set again by 3.9 s.
        UnityHost.Wait(3.7f);
        Assert.False(hand.GetBool("Hand"));
        UnityHost.Wait(0.2f);
        Assert.True(hand.GetBool("Hand"));
        Get<TMP_Text>("Clock").text = "";
        // The cleared clock stays empty through about 59 s of total waiting and is refreshed to
        // HH:mm by about 60 s.
        UnityHost.Wait(53);
        Assert.Equal("", Text("Clock"));
        UnityHost.Wait(1);
        Assert.Matches(@"^\d\d:\d\d$", Text("Clock"));
    }
}
