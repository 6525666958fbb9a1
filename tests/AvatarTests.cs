/*
 * Exercises the lobby: the network runner's session and avatar spawn, the local avatar against
 * other players' proxies, the agent registry, name tags, server info, the tab list, the wardrobe,
 * the appearance stand, preview rotation, the appearance database cache, the event hubs, and
 * editor commands called by reflection. Most tests first save agent data to PlayerPrefs with Save,
 * so the spawned avatar starts with a known name and hair. They then load the lobby and step the
 * host until the avatar has started. Helpers compare vectors within 0.001, fetch a child by index
 * and list the names of the avatar's active cloth parts.
 */
using System.Linq;
using Cinemachine;
using DorveBex.Kekos.CharacterEditorScene.Customization;
using Fusion;
using StarterAssets;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static GameWorld;

public class AvatarTests : GameTest
{
    [Fact]
    public void LobbyStartsASessionNamedAfterItAndSpawnsTheAvatarAtTheSpawnPoint()
    {
        Save("Annie");
        Load(SceneIndex.System_Lobby);
        var point = new Vector3(5, 2, -3);
        // The spawn point is moved before any step so the spawner reads the new position.
        Find("SpawnPoint").transform.position = point;
        // Forty steps give the runner time to start and spawn.
        UnityHost.Step(40);
        Assert.Single(Object.FindObjectsOfType<NetworkRunner>());
        Assert.Equal("Lobby", AgentSpawner.Runner.SessionInfo.Name);
        var at = Player.Instance.transform.position;
        // Height must match exactly, while the horizontal place may be off by up to one unit.
        Assert.Equal(2, at.y);
        Assert.InRange(Vector3.Distance(at, point), 0, 1);
        // The car in the scene joins the same runner as the avatar.
        Assert.Same(AgentSpawner.Runner, Get<NetworkObject>("Car").Runner);
        Assert.False(Child("LoadingMulti", 0).activeSelf);
        Assert.Equal("Annie", Text("NickName"));
        Assert.Equal("Lobby", Text("CurrentRoom"));
        Assert.StartsWith("SERVER: local \nFPS: ", Text("ServerInfo"));
        // With the display disabled, clearing the text and stepping 31 frames shows that nothing
        // else rewrites it after a connect event.
        Get<InfoDisplay>("InfoDisplay").enabled = false;
        GameEvents.Fire_onPlayerConnected();
        Get<TMPro.TMP_Text>("ServerInfo").text = "";
        UnityHost.Step(31);
        Assert.Equal("", Text("ServerInfo"));
    }

    [Fact]
    public void RespawnKeepsTheLiveAvatarOrLogsNoSpawnPointAndShutdownShowsTheErrorArea()
    {
        Save("Annie");
        Lobby();
        // A second spawner must not spawn again while the avatar is alive.
        Add<NetworkRunnerSpawner>(Go("NetworkRunnerSpawner2"));
        Assert.Single(Object.FindObjectsOfType<Player>());
        Object.Destroy(Find("SpawnPoint"));
        // Destroy takes effect on the step, so the next spawner finds no spawn point.
        UnityHost.Step();
        Add<NetworkRunnerSpawner>(Go("NetworkRunnerSpawner3"));
        Assert.True(Logged("No spawn point found"));
        Assert.Single(Object.FindObjectsOfType<NetworkRunner>());
        Assert.Single(Object.FindObjectsOfType<Player>());
        // Shutting down hides the loading child and shows the error child at index 1.
        AgentSpawner.Runner.Shutdown();
        UnityHost.Step();
        Assert.False(Child("LoadingMulti", 0).activeSelf);
        Assert.True(Child("LoadingMulti", 1).activeSelf);
        Assert.True(Logged("Disconnected"));
    }

    [Fact]
    public void InfoDisplayWritesTheRoomNameWithCapitalI()
    {
        MainMenu();
        var info = Go("Info");
        // Add sets the named fields from pairs: a field name, then its value.
        Add<InfoDisplay>(info, "txtDisplay", GameWorld.Text("Server", info.transform), "txtNickName", GameWorld.Text("Nick", info.transform),
            "txtCurrentRoom", GameWorld.Text("Room", info.transform));
        GameEvents.Fire_onPlayerConnected();
        // The scene MainMenu is shown with its i upper-case.
        Assert.Equal("MaInMenu", Text("Room"));
    }

    [Fact]
    public void AvatarRegistersShowsItsSavedNameAndResendsChangedData()
    {
        Save("Annie");
        Lobby();
        // Leaving by a load that keeps the runner running, then coming back: the runner died with its scene.
        SceneManager.LoadScene((int)SceneIndex.System_MainMenu);
        Lobby();
        // Exactly one agent is registered after coming back, keyed by the runner's local player.
        Assert.Same(Player.Instance.mAgent, Agent.Agents.Values.Single());
        Assert.Same(Player.Instance.mAgent, Agent.Agents[AgentSpawner.Runner.LocalPlayer]);
        Assert.Equal("Annie", Text("NameTag"));
        // After one step the head panel faces the same way as the camera.
        Camera.main.transform.rotation = Quaternion.Euler(new Vector3(20, 90, 0));
        UnityHost.Step();
        Near(Camera.main.transform.forward, Find("HeadPanel").transform.forward);
        // A 33-character name shows as its first 32 characters on the tag.
        GameEvents.Fire_onPlayerDataChange(new AgentData("Bob_" + new string('x', 29), new SaveCustomizationModel()));
        UnityHost.Step();
        Assert.Equal("Bob_" + new string('x', 28), Text("NameTag"));
        AgentSpawner.Runner.Shutdown();
        // Shutdown empties the registry right away, without a step.
        Assert.Empty(Agent.Agents);
    }

    /// <summary>
    /// Fails on the game: SaveManager's "UNDEFINED" data has no appearance, so Agent.Spawned throws before sending it.
    /// </summary>
    [Fact]
    public void AvatarWithNothingSavedShowsUndefinedAndStarts()
    {
        Lobby();
        Assert.Equal("UNDEFINED", Text("NameTag"));
        Assert.NotNull(Player.Instance.mAgent.mAnimator);
    }

    [Fact]
    public void AnotherPlayersAvatarIsAKinematicProxyWithoutPlayerObjects()
    {
        Save("Annie");
        var started = 0;
        GameEvents.onPlayerInitialized += p => started++;
        Lobby();
        // The default player argument spawns this avatar as one the local player does not control.
        var proxy = AgentSpawner.Runner.Spawn(Resources.Load<GameObject>("Player_Base"), Vector3.right, Quaternion.identity, default);
        UnityHost.Step(5);
        Assert.Equal(2, Agent.Agents.Count);
        Assert.Null(proxy.GetComponentInChildren<Interactor>());
        // A proxy keeps a kinematic body, while the local avatar has none.
        Assert.True(proxy.GetComponent<Rigidbody>().isKinematic);
        Assert.NotNull(Player.Instance.GetComponentInChildren<Interactor>());
        Assert.Null(Player.Instance.GetComponent<Rigidbody>());
        // Only the local avatar raised onPlayerInitialized.
        Assert.Equal(1, started);
    }

    [Fact]
    public void PlayerStartsOnceItsControllerHasTheAnimator()
    {
        Save("Annie");
        var order = "";
        // Both handlers append to one string, so its order shows that TPS control is switched on
        // before initialization and that the controller already holds the agent's animator by
        // then.
        GameEvents.onSetTPSControl += on => order += "TPS " + on + ", ";
        GameEvents.onPlayerInitialized += p =>
            order += p.GetComponent<ThirdPersonController>()._animator == p.mAgent.mAnimator && p.mAgent.mAnimator != null ? "started" : "no animator";
        Lobby();
        Assert.Equal("TPS True, started", order);
        Assert.Equal(1, Get<CanvasGroup>("HUD").alpha);
        Player.Instance.canInteract = false;
        // Moves the avatar to the wardrobe, the same move the wardrobe test makes before pressing
        // E.
        Run("move 19 0 0");
        // The interactor's flag follows the player's; setting it on the interactor sets the
        // player's too, and the prompt shows after a step.
        Assert.False(Get<Interactor>("Interactor").canInteract);
        Assert.NotEqual("\"E\" to Wear", Text("InteractText"));
        Get<Interactor>("Interactor").canInteract = true;
        Assert.True(Player.Instance.canInteract);
        UnityHost.Step();
        Assert.Equal("\"E\" to Wear", Text("InteractText"));
    }

    [Fact]
    public void TabListsEachAgentByNicknameWhileHeld()
    {
        Save("Annie");
        Lobby();
        // Holding Tab a second time must rebuild the list, not add to it: one agent, one entry.
        Run("hold Tab", "release Tab", "hold Tab");
        Assert.Equal(1, Find("Entries").transform.childCount);
        Assert.Equal("Annie", Text("Name"));
        Run("release Tab");
        Assert.False(Child("AgentList", 0).activeSelf);
    }

    [Fact]
    public void WardrobePutsItsShownClothesOnTheAvatarKeepingTheRest()
    {
        // The save gives short hair, so the avatar starts in the shirt, the jacket and that hair.
        Save("Annie", "HAIR_01_Short");
        Lobby();
        var dressed = false;
        GameEvents.onDressUsed += () => dressed = true;
        Assert.Equal("TORS_01_Shirt TORS_02_Jacket HAIR_01_Short", Worn());
        // Pressing E at the wardrobe takes the shirt off, keeps the jacket and hair, and saves the
        // torso choice.
        Run("move 19 0 0", "key E");
        Assert.True(dressed);
        Assert.Equal("TORS_02_Jacket HAIR_01_Short", Worn());
        var saved = SaveManager.MyAgentData.appearance;
        Assert.Equal("TORS_02_Jacket", saved.torsoSelected.itemKey);
        Assert.Equal("HAIR_01_Short", saved.hairSelected.itemKey);
    }

    [Fact]
    public void AppearanceStandHoldsTheAvatarAtItsSocketAndLeavingClosesTheMirror()
    {
        Save("Annie");
        Lobby();
        var stand = Go("Stand");
        var socket = Go("Socket", stand.transform);
        socket.transform.position = new Vector3(3, 0, 3);
        var mirror = Go("Mirror", stand.transform);
        // The controller's mirror is the object that leaving must hide.
        Add<ChangeAppearanceController>(Go("Controller", stand.transform), "mirror", mirror);
        var start = Player.Instance.transform.position;
        // Entering moves the avatar to the socket within a second and switches to the appearance
        // camera; E then leaves, returning the avatar and the third-person camera.
        Add<AppearanceStand>(stand, "socket", socket.transform).EnterStat();
        UnityHost.Wait(1);
        Near(socket.transform.position, Player.Instance.transform.position);
        Assert.True(Get<CinemachineVirtualCamera>("CharacterAppearance").enabled);
        Run("key E", "wait 1");
        Assert.False(mirror.activeSelf);
        Assert.True(Get<CinemachineVirtualCamera>("ThirdPerson").enabled);
        Near(start, Player.Instance.transform.position);
    }

    [Fact]
    public void RotaterButtonsTurnThePreviewWhileHeldLeftPositive()
    {
        Scene(() =>
        {
            var preview = Go("Preview").transform;
            // Left turns positive and Right negative, each at 90 degrees per second while held.
            Add<RotaterButton>(Go("Left"), "isLeft", true, "rotateObject", preview, "rotateSpeed", 90f);
            Add<RotaterButton>(Go("Right"), "rotateObject", preview, "rotateSpeed", 90f);
        });
        Get<RotaterButton>("Left").OnPointerDown(null);
        UnityHost.Wait(1);
        Get<RotaterButton>("Left").OnPointerUp(null);
        Get<RotaterButton>("Right").OnPointerDown(null);
        UnityHost.Wait(0.5f);
        Get<RotaterButton>("Right").OnPointerUp(null);
        UnityHost.Wait(1);
        // Traced: +90 for one second, −45 for half a second and no turn after release, leaving 45
        // degrees.
        Assert.Equal(45, Find("Preview").transform.eulerAngles.y, 0);
    }

    [Fact]
    public void ClothPartSeedsItsItemAndTheDatabaseLoadsOnce()
    {
        var part = Add<ClothPart>(Go("LEGS_03_Shorts"));
        // Reset names the item after its GameObject.
        Call(part, "Reset");
        Assert.Equal("LEGS_03_Shorts", part.itemData.itemKey);
        // Clears the cached instance so the next read must load the resource.
        typeof(AppearanceDatabaseSC).GetField("instance", All).SetValue(null, null);
        Assert.Null(AppearanceDatabaseSC.Instance);
        var database = ScriptableObject.CreateInstance<AppearanceDatabaseSC>();
        UnityHost.RegisterResource("AppearanceDatabase", database);
        Assert.Same(database, AppearanceDatabaseSC.Instance);
        // Once cached, registering another database does not replace it.
        UnityHost.RegisterResource("AppearanceDatabase", ScriptableObject.CreateInstance<AppearanceDatabaseSC>());
        Assert.Same(database, AppearanceDatabaseSC.Instance);
    }

    [Fact]
    public void GameEventsDropsItsListenersOnASceneChangeWhileMenuAndStaticEventsFire()
    {
        Scene(() => Add<GameEvents>(Go("GameEvents")));
        var got = "";
        GameEvents.onCollected += () => got += "collected ";
        GameEvents.onReachPlace += id => got += "reached ";
        MenuEvents.onLoadingScreen += v => got += v + " ";
        MenuEvents.onEscapeMenuActive += () => got += "escape ";
        // This handler runs the action passed to the fader, which appends "faded".
        MenuEvents.onFaderActive += a => a();
        StaticEvents.OnSceneLoaded += () => got += "loaded ";
        StaticEvents.onSceneChange += i => got += "scene " + i;
        // The scene change drops the GameEvents listeners, so onCollected and onReachPlace append
        // nothing; the menu and static hubs keep theirs.
        SceneManager.LoadScene("Test");
        UnityHost.Step();
        GameEvents.Fire_onCollected();
        GameEvents.Fire_onReachPlace(1);
        MenuEvents.Fire_onLoadingScreen(0.5f);
        MenuEvents.Fire_onEscapeMenuActive();
        MenuEvents.Fire_onFaderActive(() => got += "faded ");
        StaticEvents.Fire_OnSceneLoaded();
        StaticEvents.Fire_onSceneChange(4);
        Assert.Equal("0.5 escape faded loaded scene 4", got);
    }

    [Fact]
    public void EditorCommandsRunWhenCalledByReflection()
    {
        Save("Annie");
        Lobby();
        var go = Go("FusionTest");
        // Add gives the test's field o a NetworkObject on the same object.
        var test = Add<FusionTest>(go, "o", Add<NetworkObject>(go));
        Call(test, "SetInt");
        Call(test, "SetStr");
        Call(test, "GetStr");
        Call(Get<InteractPanel>("InteractPanel"), "debug");
        Call(Add<Collectable>(Go("Coin"), "instID", 12345), "PrintInstanceId");
        Call(Get<Wearable>("Wardrobe"), "PrintData");
        // The string that was set is read back from the log, so GetStr can be checked against
        // whatever value SetStr chose.
        var name = UnityHost.Log.First(l => l.StartsWith("Set string: newStr"))["Set string: ".Length..];
        Assert.True(Logged("Authb True") && Logged("Sayi 3") && Logged("Get String: " + name));
        Assert.True(Logged(" cur True") && Logged("Instance id: 12345") && Logged("[Torso, "));
    }

    /// <summary>
    /// Hair defaults to an empty key, so only tests that pass one get hair.
    /// </summary>
    private static void Save(string name, string hair = "")
    {
        var look = new SaveCustomizationModel { hairSelected = new SaveItemInfo(hair, 0, 0) };
        PlayerPrefs.SetString("MyAgentData", new AgentData(name, look).Serialize());
    }

    private static void Near(Vector3 expected, Vector3 actual) => Assert.InRange(Vector3.Distance(expected, actual), 0, 1e-3f);

    private static GameObject Child(string name, int index) => Find(name).transform.GetChild(index).gameObject;

    /// <summary>
    /// Searches inactive parts too but lists only the active ones, in the order found, joined by
    /// spaces.
    /// </summary>
    private static string Worn() => string.Join(" ", Player.Instance.GetComponentsInChildren<ClothPart>(true)
        .Where(p => p.gameObject.activeSelf).Select(p => p.name));
}
