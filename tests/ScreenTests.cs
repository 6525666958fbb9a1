/*
 * Drives the menu and travel screens through the GameWorld helpers and checks what each screen
 * shows and which scene ends up active. Most tests either load the lobby or build a small scene
 * inline with Scene. They add components with named field values, then act through Run commands,
 * direct method calls or fired events while UnityHost advances frames and seconds. Travel builds
 * the shared travel fixture that several tests start from. Shown, Active and Lines read state back
 * as active object names, the active scene name and console line texts.
 */
using System;
using System.IO;
using System.Linq;
using Cinemachine;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static GameWorld;

public class ScreenTests : GameTest
{
    /// <summary>
    /// FindObjectsOfType skips inactive objects, so this is true only while an object with that
    /// name is active in the hierarchy.
    /// </summary>
    static bool Shown(string name) => UnityEngine.Object.FindObjectsOfType<Transform>().Any(t => t.name == name);

    /// <summary>
    /// Gives SaveManager a saved agent before any scene work; the tests that travel to world scenes
    /// or load the lobby with a player call it first.
    /// </summary>
    static void Made() => SaveManager.MyAgentData = new AgentData("Ann", new());

    static string Active => SceneManager.GetActiveScene().name;

    /// <summary>
    /// FindObjectsOfType gives no guaranteed order, so the tests only compare this array when they
    /// expect a single line or none.
    /// </summary>
    static string[] Lines() => UnityEngine.Object.FindObjectsOfType<ConsoleLine>().Select(l => l.GetComponentInChildren<TMP_Text>().text).ToArray();

    /// <summary>
    /// The object goes on the Interactable layer at the given x with a box collider, so moving the
    /// player to that x puts it in reach; panelPos is appended after the caller's name-value pairs
    /// and points at the object itself.
    /// </summary>
    static T Usable<T>(GameObject go, float x, params object[] fields) where T : Interactable
    {
        go.layer = Layers.Interactable;
        go.transform.position = new Vector3(x, 0, 0);
        go.AddComponent<BoxCollider>();
        return Add<T>(go, fields.Concat(new object[] { "panelPos", go.transform }).ToArray());
    }

    // The lobby with a world scene's travel objects, woken together as a loaded scene's are.
    static Transform Travel()
    {
        Lobby();
        var root = Go("Travel", null, false).transform;
        var loading = Go("LoadingPanel", root);
        Add<LoadingPanel>(loading, "loadingObject", Go("Loading", loading.transform));
        var panel = Go("ScenePanel", root);
        // The close button lives inside the scene panel, so closing hides it together with the
        // floors.
        Add<SceneChanger>(loading, "panelObject", panel, "closeButton", Button("Button_Close", panel.transform));
        // One floor per listed scene, each a button with a label child that the floor is expected
        // to fill with the scene's display name.
        foreach (var index in new[] { SceneIndex.System_Lobby, SceneIndex.TimeCube_Terrace })
        {
            var floor = Button("Floor_" + index, panel.transform);
            GameWorld.Text("Label_" + index, floor.transform);
            Add<Floor>(floor.gameObject, "sceneIndex", index);
        }
        Add<TeleportArea>(Go("Teleport", root));
        Add<PreviousSceneIndex>(Go("Back", root));
        // Both of these loading screens start inactive, so a later activeSelf check shows that the
        // travel path switched them on.
        Add<JoinMetaLand>(Go("Join", root), "loadingScreen", Go("JoinLoading", root, false));
        Add<TapToCreator>(Button("Button_Creator", root).gameObject, "loadingScreen", Go("CreatorLoading", root, false));
        // The portal sits at x -20, which is where the theory moves the player before pressing E.
        Usable<PortalSceneChanger>(Go("Portal", root), -20, "sceneIndex", SceneIndex.TimeCube_Building, "loadingPanel", Go("PortalLoading", root, false));
        var elevator = Go("Elevator", root);
        elevator.AddComponent<Animation>();
        // The elevator sits at x 0 and is reached with E straight after Travel; its open clip is
        // one second long.
        Usable<Elevator>(elevator, 0, "openClip", Blank<AnimationClip>("Open", "length", 1f), "particle", elevator.AddComponent<ParticleSystem>());
        root.gameObject.SetActive(true);
        // Activating the root wakes every component at once, and one step lets their start-up code
        // run before a test touches them.
        UnityHost.Step();
        return root;
    }

    [Fact]
    public void ElevatorOpensTheScenePanelWhoseFloorsChangeTheScene()
    {
        Travel();
        Assert.False(Shown("ScenePanel"));
        Assert.False(Get<Button>("Button_Creator").interactable);
        // E starts the elevator animation and particles at once, but the scene panel is still
        // closed in that frame.
        Run("key E");
        Assert.True(Get<Animation>("Elevator").isPlaying && Get<ParticleSystem>("Elevator").isPlaying);
        Assert.False(Shown("ScenePanel"));
        // By 0.6 s the panel is open and each floor has filled its label.
        Run("wait 0.6");
        Assert.Equal("Lobby", Text("Label_System_Lobby"));
        Assert.Equal("PriveVia Terrace", Text("Label_TimeCube_Terrace"));
        // Travel starts in the lobby, so the floor for the current scene is expected to be
        // disabled.
        Assert.False(Get<Button>("Floor_System_Lobby").interactable);
        Run("click Button_Close");
        Assert.False(Shown("ScenePanel"));
        // With the panel closed, ChangeScene shows nothing: two steps later the loading object is
        // still hidden.
        SceneChanger.Instance.ChangeScene(4);
        UnityHost.Step(2);
        Assert.False(Shown("Loading"));
        // After reopening the panel, clicking the terrace floor shows the loading object at once
        // and logs Ok; the scene switches one step later.
        SceneChanger.Instance.ActiveState(true);
        Get<Button>("Floor_TimeCube_Terrace").onClick.Invoke();
        Assert.True(Shown("Loading"));
        Assert.Contains("Ok", UnityHost.Log);
        UnityHost.Step();
        Assert.Equal("PriveVia Terrace", Active);
        // In a loaded scene the changer hides the panel before the floors' turn: they wake when it opens.
        Scene(() =>
        {
            var panel = Go("Panel");
            Add<SceneChanger>(Go("Changer"), "panelObject", panel, "closeButton", Button("Close", panel.transform));
            GameWorld.Text("Label", Add<Floor>(Button("Floor", panel.transform).gameObject, "sceneIndex", SceneIndex.System_Lobby).transform);
        });
        // Opening the panel is what wakes the floor here, and the floor fills its label as it
        // wakes.
        SceneChanger.Instance.ActiveState(true);
        Assert.Equal("Lobby", Text("Label"));
    }

    /// <summary>
    /// by picks the travel path, loading names the screen expected to be on afterwards (null for
    /// Back, which has none), and scene is the scene expected to be active.
    /// </summary>
    [Theory]
    [InlineData("Teleport", "Loading", "PriveVia Terrace")]
    [InlineData("Portal", "PortalLoading", "PriveVia Building")]
    [InlineData("Back", null, "Character Creation")]
    [InlineData("Join", "JoinLoading", "Character Creation")]
    [InlineData("Creator", "CreatorLoading", "Character Creation")]
    public void TravelShowsItsLoadingScreenAndLoadsItsScene(string by, string loading, string scene)
    {
        Made();
        // Inactive children are searched too because the loading screens begin inactive; for the
        // Back row FirstOrDefault yields null.
        var screen = Travel().GetComponentsInChildren<Transform>(true).FirstOrDefault(t => t.name == loading)?.gameObject;
        switch (by)
        {
            case "Teleport": Get<TeleportArea>(by).TeleportToScene(scene); break;
            // Moving to x -20 brings the portal into reach before E uses it.
            case "Portal": Run("move -20 0 0", "key E"); break;
            case "Back": Get<PreviousSceneIndex>(by).LoadPreviousScene(); break;
            case "Join": Get<JoinMetaLand>(by).OnClick(); break;
            default: Run("click Button_Creator"); break;
        }
        // Every path is expected to have switched scene within 0.2 s.
        Run("wait 0.2");
        Assert.Equal(scene, Active);
        // A null screen falls through to true, so the Back row checks only the scene.
        Assert.True(screen?.activeSelf ?? true);
    }

    [Fact]
    public void MapShowsTheHoveredSceneAndLoadsItOnClick()
    {
        GameWorld.Start();
        MapPointerHandler terrace = null;
        Scene(() =>
        {
            var map = Go("Map");
            terrace = Add<MapPointerHandler>(Go("Terrace", map.transform), "sceneIndex", SceneIndex.TimeCube_Terrace);
            Add<PlayButton>(Go("Play"), "mText", GameWorld.Text("PlayText", null), "mapUI", Add<MapUI>(map));
        });
        // Before any hover, the play text names the building.
        Assert.Equal("PriveVia Building", Text("PlayText"));
        // Hovering the terrace region switches the play text, and clicking it loads that scene one
        // frame later.
        terrace.OnPointerEnter(new());
        Assert.Equal("PriveVia Terrace", Text("PlayText"));
        terrace.OnPointerClick(new());
        UnityHost.Step();
        Assert.Equal("PriveVia Terrace", Active);
    }

    [Fact]
    public void LoadingScreensShowProgressAndTheFaderFadesBeforeItsAction()
    {
        Image fill = null, fade = null;
        Scene(() =>
        {
            var panel = Go("LoadingPanel");
            Add<LoadingPanel>(panel, "loadingObject", Go("Loading", panel.transform));
            Add<LoadingDisplay>(Go("Display"), "infoText", GameWorld.Text("Info", null));
            fill = Add<Image>(Go("Fill"));
            Add<TransitionScene>(fill.gameObject, "fillImage", fill);
            fade = Add<Image>(Go("FadeImage", Go("Fader").transform));
            Add<Fader>(fade.transform.parent.gameObject);
        });
        // The panel's loading child stays hidden until OpenLoadingPanel is called.
        Assert.False(Shown("Loading"));
        LoadingPanel.Instance.OpenLoadingPanel();
        Assert.True(Shown("Loading"));
        Get<LoadingDisplay>("Display").OpenDisplay("Checking");
        Assert.Equal("Checking", Text("Info"));
        Get<LoadingDisplay>("Display").CloseDisplay();
        Assert.False(Shown("Display"));
        // The progress value passed to the loading-screen event goes straight into the fill image
        // amount.
        MenuEvents.Fire_onLoadingScreen(.4f);
        Assert.Equal(.4f, fill.fillAmount);
        var done = false;
        // Trace: 0.5 s in, the fade alpha is near half and the action hasn't run; by 1.05 s alpha
        // is 0 and the action has run, so the fade takes about a second and the action follows it.
        MenuEvents.Fire_onFaderActive(() => done = true);
        Run("wait 0.5");
        Assert.InRange(fade.color.a, .4f, .6f);
        Assert.False(done);
        Run("wait 0.55");
        Assert.Equal(0, fade.color.a);
        Assert.True(done);
        // Firing again with no action fades the other way, reaching alpha 1 within about a second.
        MenuEvents.Fire_onFaderActive();
        Run("wait 1.05");
        Assert.Equal(1, fade.color.a);
    }

    [Fact]
    public void ConsoleKeepsOneTimelessLineAndClosesTimedOnesAfterTheirTime()
    {
        Lobby();
        GameEvents.Fire_onOpenInfo("A");
        Run("wait 0.1");
        // A new timeless line fades in: 0.1 s after it opens, its alpha is only partway up.
        Assert.InRange(UnityEngine.Object.FindObjectOfType<ConsoleLine>().GetComponent<CanvasGroup>().alpha, .3f, .7f);
        // Opening a second timeless line while one is open logs an error, and 0.8 s later B is the
        // only line on screen.
        GameEvents.Fire_onOpenInfo("B");
        Assert.True(Logged("Error: Two timeless info not supported yet!"));
        Run("wait 0.8");
        Assert.Equal(new[] { "B" }, Lines());
        GameEvents.Fire_onCloseInfo();
        // A timed line with a duration of 1 is still shown at 0.8 s and gone by 1.8 s.
        GameEvents.Fire_onTimedInfo("C", 1);
        Run("wait 0.8");
        Assert.Equal(new[] { "C" }, Lines());
        Run("wait 1");
        Assert.Empty(Lines());
    }

    [Fact]
    public void EscapeClosesPanelsAndTogglesThePauseMenuWhileControlFollows()
    {
        GameObject panel = null;
        Scene(() =>
        {
            var hud = Go("HUD");
            Add<CanvasGroup>(hud);
            var pause = Go("Canvas - Pause Menu");
            panel = Go("Panel", null, false);
            // The locker gets two panel lists: the inactive panel and the pause menu; while one of
            // them is open, TPS control is expected to be off.
            Add<CursorLocker>(hud, "checkPanels", new[] { panel }, "checkPanelsLocal", new[] { pause });
            Add<EscapePanel>(Go("Escape"), "escapePanel", pause);
            Add<OptionsPanel>(Go("Options"));
            var credits = GameWorld.Text("Credits", null);
            // The {version} placeholder is expected to be replaced by Application.version once the
            // button starts.
            credits.text = "Version {version}";
            Add<CreditsButton>(credits.gameObject, "text", credits);
            Add<ExitButton>(Go("Exit"));
            Add<QuitButton>(Go("Quit"));
        });
        var tps = true;
        // tps holds the last onSetTPSControl value; it starts true, so reading false proves an
        // event turned control off.
        GameEvents.onSetTPSControl += s => tps = s;
        UnityHost.Step();
        Assert.False(Shown("Canvas - Pause Menu"));
        GameEvents.Fire_onPlayerInitialized(null);
        panel.SetActive(true);
        UnityHost.Step();
        Assert.False(tps);
        // One Escape both closes the open panel and opens the pause menu.
        Run("key Escape");
        Assert.False(panel.activeSelf);
        Assert.True(Shown("Canvas - Pause Menu"));
        // A second Escape closes the pause menu and gives TPS control back.
        Run("key Escape");
        Assert.False(Shown("Canvas - Pause Menu"));
        Assert.True(tps);
        Get<OptionsPanel>("Options").OnSetOptionsPanel(false);
        Assert.False(Shown("Options"));
        Assert.Equal("Version " + Application.version, Text("Credits"));
        Get<CreditsButton>("Credits").OnButtonClicked();
        Assert.True(Logged("OpenURL: https://www.linkedin.com/company/example-maker"));
        Get<ExitButton>("Exit").OnButtonClick();
        Get<QuitButton>("Quit").QuitGame();
        // Exit and Quit each log Application.Quit once, which gives the count of two.
        Assert.Equal(2, UnityHost.Log.Count(l => l == "Application.Quit"));
    }

    [Fact]
    public void HkfTogglesCinematicFlightAndTheWideViewAndTheHudFollows()
    {
        Made();
        Load(SceneIndex.System_Lobby);
        var hud = Get<CanvasGroup>("HUD");
        // The HUD is hidden right after loading and fully visible within five steps.
        Assert.Equal(0, hud.alpha);
        UnityHost.Step(5);
        Assert.Equal(1, hud.alpha);
        var cams = UnityEngine.Object.FindObjectsOfType<CinemachineVirtualCamera>();
        Assert.All(cams, c => Assert.Equal(Find("PlayerCameraRoot").transform, c.Follow));
        var fly = Get<FlyCamera>("Main Camera");
        // With H and K pressed, F switches to the fly camera, disables every virtual camera and
        // hides the HUD.
        UnityHost.Press(KeyCode.H);
        UnityHost.Press(KeyCode.K);
        Run("key F");
        Assert.True(fly.enabled);
        Assert.DoesNotContain(cams, c => c.enabled);
        Assert.Equal(0, hud.alpha);
        // Holding W for one second moves the fly camera about 5 units along Z.
        Run("hold W", "wait 1", "release W");
        Assert.InRange(fly.transform.position.z, 4.9f, 5.1f);
        // Turning flight off leaves only WideView enabled and brings the HUD back.
        Run("key F");
        Assert.False(fly.enabled);
        Assert.Equal(new[] { "WideView" }, cams.Where(c => c.enabled).Select(c => c.name));
        Assert.Equal(1, hud.alpha);
    }

    [Fact]
    public void WelcomeShowsTheSceneNameBetweenBarsThenFadesAway()
    {
        Made();
        Load(SceneIndex.System_Lobby);
        // The root is built inactive, so WelcomePanel only wakes once every field is set.
        var root = Go("Welcome", null, false);
        var group = Add<CanvasGroup>(root);
        var bar = new GameObject("Bar", typeof(RectTransform), typeof(Image)).transform;
        bar.SetParent(root.transform, false);
        var panel = Go("Banner", root.transform);
        Add<WelcomePanel>(root, "welcomeText", GameWorld.Text("WelcomeText", panel.transform), "panel", panel, "blackOuts", new[] { bar.GetComponent<Image>() });
        root.SetActive(true);
        // By 1.5 s the text shows the current scene's label and the bars are at 0.7 height.
        Run("wait 1.5");
        Assert.Equal("Lobby", Text("WelcomeText"));
        Assert.Equal(.7f, bar.localScale.y, 2);
        // By 5 s the bars have closed to 0 and the group is partway through fading.
        Run("wait 3.5");
        Assert.Equal(0, bar.localScale.y, 2);
        Assert.InRange(group.alpha, .2f, .9f);
        // By 8 s the banner is gone.
        Run("wait 3");
        Assert.False(Shown("Banner"));
    }

    [Fact]
    public void F2SavesAPictureNamedByTheTimeAndSaysWhereWhileFlashing()
    {
        // HOME points at a fresh temp folder with a Pictures subfolder, so the screenshot folder
        // that the regex expects is inside it and starts empty for the Single check.
        var home = Path.Combine(Path.GetTempPath(), "home-" + Guid.NewGuid());
        Environment.SetEnvironmentVariable("HOME", home);
        Directory.CreateDirectory(home + "/Pictures");
        var dir = Environment.GetFolderPath(Environment.SpecialFolder.MyPictures) + "/MetaLand/";
        Lobby();
        var root = Go("Screenshot", null, false);
        var flash = Add<Image>(root);
        flash.enabled = false;
        Add<ScreenshotPanel>(root, "cGroup", flash);
        root.SetActive(true);
        Run("key F2");
        var file = Assert.Single(Directory.GetFiles(dir, "*.png"));
        // The file name is a fixed prefix, then digit groups of two, two and four, then the time
        // as hours_minutes_seconds.
        Assert.Matches(@"^" + home + @"/Pictures/MetaLand/ExampleWorld \d\d_\d\d_\d{4} \d\d_\d\d_\d\d\.png$", file);
        Assert.True(flash.enabled);
        // The only console line quotes the saved file's full path.
        Assert.Contains("\"" + file + "\"", Lines().Single());
        // The flash is off by 0.3 s; the console line is still shown at 2.7 s and gone by 3.9 s.
        Run("wait 0.3");
        Assert.False(flash.enabled);
        Run("wait 2.4");
        Assert.NotEmpty(Lines());
        Run("wait 1.2");
        Assert.Empty(Lines());
    }
}
