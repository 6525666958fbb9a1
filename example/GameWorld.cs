// The project's scenes, built in code as the engine's scene files would hold them: the objects that the game's path
// runs through and only those. The tests load these scenes too.
using System;
using Cinemachine;
using DorveBex.Kekos.CharacterEditorScene.Customization;
using Fusion;
using MissionSystem;
using PathCreation;
using Photon.Voice.Unity;
using StarterAssets;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Video;

public static class GameWorld
{
    /// <summary>
    /// Handed to UnityHost.Version as the first step of Start, before any scene is registered or
    /// loaded.
    /// </summary>
    public const string Version = "1.0.0";

    /// <summary>
    /// Registers the build settings and the Resources, then loads the first scene.
    /// </summary>
    public static void Start()
    {
        UnityHost.Version = Version;
        // Enum.GetValues yields the values in ascending numeric order, so the scenes are added
        // lowest value first.
        foreach (SceneIndex index in Enum.GetValues(typeof(SceneIndex)))
        {
            // Only the three System_ scenes get a builder; any other SceneIndex value maps to null
            // and is still added under its name, with a null builder.
            Action build = index switch
            {
                SceneIndex.System_Intro => Intro,
                SceneIndex.System_MainMenu => MainMenu,
                SceneIndex.System_Lobby => Lobby,
                _ => null
            };
            // Each scene is registered under the name Scenes.GetSceneName gives for its index.
            UnityHost.AddScene(Scenes.GetSceneName(index), build);
        }
        // The avatar is built once, here, before the first scene loads; PlayerBase takes its
        // object from UnityHost.Asset under the same name it is registered with.
        UnityHost.RegisterResource("Player_Base", PlayerBase());
        // Build index 0 is loaded and one UnityHost.Step follows, before Program.Main makes its
        // first report.
        SceneManager.LoadScene(0);
        UnityHost.Step();
    }

    // ---------- scenes ----------

    private static void Intro()
    {
        // The intro is a single object: a VideoPlayer whose clip has its length field set to 3.0
        // through Blank, with the VideoPlayerController on the same object.
        var video = Go("Intro Video");
        Add<VideoPlayer>(video).clip = Blank<VideoClip>("Intro", "length", 3.0);
        Add<VideoPlayerController>(video);
    }

    /// <summary>
    /// Builds the main menu: the update checker, the login and register window, the status and
    /// loading panels and the character editor. All of it sits under one canvas except the handler,
    /// the model, the mirror, the mediator and the CharacterCreation object.
    /// </summary>
    private static void MainMenu()
    {
        var canvas = Go("Canvas - Main Menu").transform;

        var checker = Go("UpdateChecker", canvas);
        Add<Image>(checker);
        // The popup and the loading display start inactive (active false), under the checker.
        var popup = Go("UpdatePopup", checker.transform, false);
        var display = Go("LoadingDisplay", checker.transform, false);
        // Add takes name and value pairs: popupObject, loadingDisplay and downloadText. The
        // LoadingDisplay is built inline, with its infoText child, so it exists before the checker
        // is given it.
        var updateChecker = Add<UpdateChecker>(checker, "popupObject", popup,
            "loadingDisplay", Add<LoadingDisplay>(display, "infoText", Text("LoadingText", display.transform)),
            "downloadText", Text("DownloadText", popup.transform));
        // The download button's listener is the checker's own OnDownloadClicked, so the button can
        // only be made after the UpdateChecker component exists.
        Button("Button_Download", popup.transform, updateChecker.OnDownloadClicked);

        var window = Go("PlayFabWindow", canvas);
        Add<CanvasGroup>(window);
        var login = Go("LoginPanel", window.transform);
        // The register panel starts inactive and the login panel active, so the login controls are
        // the first ones shown.
        var register = Go("RegisterPanel", window.transform, false);
        // The password field is built ahead of the window because two components take it:
        // PlayFabWindow and PasswordTyper.
        var password = Field("InputF_Password_Login", login.transform);
        password.contentType = TMP_InputField.ContentType.Password;
        // Each field name is paired with a control under the panel it belongs to.
        // InputF_Email_Login is the UI InputField while the other text fields are TMP_InputField,
        // which is why Commands.Type handles both kinds.
        var playFabWindow = Add<PlayFabWindow>(window,
            "registerPanel", register,
            "InputF_Email", Field("InputF_Email", register.transform),
            "InputF_Username", Field("InputF_Username", register.transform),
            "InputF_Password1", Field("InputF_Password1", register.transform),
            "InputF_Password2", Field("InputF_Password2", register.transform),
            "Button_CreateAccount", Button("Button_CreateAccount", register.transform),
            "Button_BackToLogin", Button("Button_BackToLogin", register.transform),
            "loginPanel", login,
            "InputF_Email_Login", Add<InputField>(Go("InputF_Email_Login", login.transform)),
            "InputF_Password_Login", password,
            "Button_Login", Button("Button_Login", login.transform),
            "Button_Register", Button("Button_Register", login.transform),
            "Toggle_RememberMe", Add<Toggle>(Go("Toggle_RememberMe", login.transform)),
            "Button_Guest", Button("Button_Guest", login.transform));
        // PasswordTyper goes on the show-password button's own object and gets the same field
        // whose content type is set to Password above.
        Add<PasswordTyper>(Button("Button_ShowPassword", login.transform).gameObject, "_InputField", password);

        // The handler sits at the scene root, outside the canvas, and gets the PlayFabWindow
        // component built above.
        Add<PlayFabHandler>(Go("PlayFabHandler"), "playFabWindow", playFabWindow);
        var status = Go("StatusText", canvas);
        var statusShown = Go("Status", status.transform, false);
        // The shown part of the status starts inactive. The statusSprites array is ordered Error,
        // then Success, and the image sits on that shown child.
        Add<StatusText>(status, "nickNameStatus", statusShown, "nickNameStatusText", Text("StatusMessage", statusShown.transform),
            "statusSprites", new[] { Blank<Sprite>("Error"), Blank<Sprite>("Success") }, "image", Add<Image>(statusShown));
        var loading = Go("LoadingPanel", canvas);
        Add<LoadingPanel>(loading, "loadingObject", Go("Loading", loading.transform));

        // Character creation shares the screen: the editor, the nickname field and the appearance mirror.
        var model = Go("CharacterModel");
        var appearance = Add<AgentAppearance>(model);
        // The model gets one shirt, one jeans and one short-hair ClothPart. AgentAppearance.Init
        // shows or hides these by item key and by the slot its prefix names.
        foreach (var part in new[] { "TORS_01_Shirt", "LEGS_01_Jeans", "HAIR_01_Short" })
            Add<ClothPart>(Go(part, model.transform), "itemData", new SaveItemInfo(part, 0, 0));
        var mirror = Go("AppearanceMirror");
        // The Mirror child starts inactive; ActivateMirror and DeactivateMirror switch it.
        Add<ChangeAppearanceController>(mirror, "mirror", Go("Mirror", mirror.transform, false));
        // The mediator gets the model's AgentAppearance, so SaveSettings copies that appearance's
        // data into the saved agent.
        var mediator = Add<AppearanceMediator>(Go("AppearanceMediator"), "appearance", appearance);
        var editor = Go("EditorContainer", canvas);
        var nickname = Go("NicknameInput", editor.transform);
        // The nickname object carries the TMP_InputField, SaveNameInput and PlayFabNickName
        // together, with the input field added first.
        var nicknameField = Add<TMP_InputField>(nickname);
        Add<SaveNameInput>(nickname);
        var playFabNickName = Add<PlayFabNickName>(nickname);
        // The set-nickname button calls PlayFabNickName.OnClickSetNickName on the component just
        // added.
        Button("Button_SetNickname", editor.transform, playFabNickName.OnClickSetNickName);
        Add<CharacterCreationScene>(Go("CharacterCreation"), "nickNameInputField", nicknameField, "EditorContainer", editor,
            "playFabNickName", playFabNickName, "appearanceMediator", mediator);
    }

    /// <summary>
    /// Builds the lobby: the network runner and spawning, the cameras, the HUD with its panels and
    /// missions, and last the world's interactables.
    /// </summary>
    private static void Lobby()
    {
        Add<GameEvents>(Go("GameEvents"));
        var runner = UnityHost.Asset("NetworkRunner");
        // AgentSpawner and NetworkSceneManagerMetaverse go onto the runner asset first.
        // NetworkRunner is added while the arguments of the next line are evaluated, and that
        // component becomes the spawner's networkRunnerPrefab.
        Add<AgentSpawner>(runner);
        Add<NetworkSceneManagerMetaverse>(runner);
        Add<NetworkRunnerSpawner>(Go("NetworkRunnerSpawner"), "networkRunnerPrefab", Add<NetworkRunner>(runner));
        Add<SpawnPoint>(Go("SpawnPoint"), "_radius", 1f);

        var camera = Go("Main Camera");
        // The camera is tagged MainCamera. FlyCamera is added to it but disabled.
        camera.tag = "MainCamera";
        Add<Camera>(camera);
        Add<FlyCamera>(camera).enabled = false;
        var cameras = Go("Cameras");
        // Five virtual cameras are made, one for each CameraMode cast from 0 to 4 and named by its
        // ToString. Array index equals the mode value, in the order CamDynamicController receives
        // them.
        var modes = new CinemachineVirtualCamera[5];
        for (var i = 0; i < modes.Length; i++)
            modes[i] = Add<CinemachineVirtualCamera>(Go(((CameraMode)i).ToString(), cameras.transform));
        Add<CamDynamicController>(cameras, "cameraModes", modes);

        var hud = Go("HUD");
        Add<CanvasGroup>(hud);
        // The missions and their panels are built under the HUD before the other HUD panels.
        Missions(hud.transform);
        var consoleLine = UnityHost.Asset("ConsoleLine");
        // The ConsoleLine asset gets its text and canvas group before it is passed to ConsolePanel
        // as consoleLinePrefab.
        Add<ConsoleLine>(consoleLine, "mText", Text("Line", consoleLine.transform), "mGroup", Add<CanvasGroup>(consoleLine));
        Add<ConsolePanel>(Go("Console", hud.transform), "consoleLinePrefab", consoleLine);
        var interact = Go("InteractPanel", hud.transform);
        Add<CanvasGroup>(interact);
        Add<InteractPanel>(interact, "interactText", Text("InteractText", interact.transform));
        var chat = Go("ChatPanel", hud.transform);
        var chatInput = Go("ChatInput", chat.transform);
        // The chat's TMP_InputField is on its own ChatInput child, which CursorLocker also checks
        // below; ChatPanel sits on the parent.
        Add<TMP_InputField>(chatInput);
        Add<ChatPanel>(chat);
        Add<Recorder>(Go("Recorder"));

        var element = UnityHost.Asset("AgentListElement");
        // The list element asset is made ready with its Name text before AgentListUI gets it as
        // listElement. Entries, under the inactive panel, is the horizontalList parent.
        Add<AgentListElementUI>(element, "nameText", Text("Name", element.transform));
        var list = Go("AgentList", hud.transform);
        var listPanel = Go("AgentListPanel", list.transform, false);
        Add<AgentListUI>(list, "listElement", element, "panel", listPanel, "horizontalList", Go("Entries", listPanel.transform).transform);
        var loading = Go("LoadingMulti", hud.transform);
        Add<LoadingMulti>(loading, "loadingArea", Go("LoadingArea", loading.transform),
            "connectionErrorArea", Go("ConnectionErrorArea", loading.transform));
        var info = Go("InfoDisplay", hud.transform);
        Add<InfoDisplay>(info, "txtDisplay", Text("ServerInfo", info.transform), "txtNickName", Text("NickName", info.transform),
            "txtCurrentRoom", Text("CurrentRoom", info.transform));

        var gestures = Go("AnimationPanel", hud.transform);
        var animations = Go("Animations", gestures.transform, false);
        // The Animations child starts inactive and the panel opens on KeyCode.G. panelObject is
        // set directly on the component after Add, not through the name pairs.
        var animationPanel = Add<AnimationPanel>(gestures, "backButton", Button("Button_Back", animations.transform),
            "keyCode", KeyCode.G, "text", Text("AnimationDescription", animations.transform));
        animationPanel.panelObject = animations;
        // Two gestures: Wave with id 0 and Dance with id 1. The first mission needs two of them
        // played.
        Gesture(animations.transform, "Wave", "Waves a hand", 0);
        Gesture(animations.transform, "Dance", "Dances a little", 1);
        // CursorLocker watches the gesture panel and the chat input; checkPanelsLocal gets an
        // empty array, not null.
        Add<CursorLocker>(hud, "checkPanels", new[] { animations, chatInput }, "checkPanelsLocal", new GameObject[0]);

        // World runs last, so the interactables are made after the HUD and the mission objects.
        World();
    }

    /// <summary>
    /// Eight missions, one of each kind; the collect mission stays at index 3, as Collectable expects.
    /// </summary>
    private static void Missions(Transform hud)
    {
        // Array order is the mission order given to MissionManager: index 3 is the collect mission
        // and index 6 the reach mission. maxQuestProgress is 2 for two gestures or two coins, 5
        // for five seconds, and 1 otherwise.
        QuestPartSC[] quests =
        {
            Quest<AnimationQuestPartSC>(1, "Play two gestures", 2),
            Quest<WriteChatQuestPartSC>(2, "Write in the chat", 1),
            Quest<DressQuestPartSC>(3, "Wear new clothes", 1),
            Quest<CollectQuestPartSC>(4, "Collect the two coins", 2),
            Quest<CarQuestPartSC>(5, "Take the car tour", 1),
            Quest<BuyMetalandQuestPartSC>(6, "Buy a piece of land", 1),
            Quest<ReachQuestPartSC>(7, "Reach the rooftop", 1),
            Quest<TimeQuestPartSC>(8, "Stay five seconds", 5),
        };
        // quests[6] is the ReachQuestPartSC; its placeId of 1 matches the ReachPlace placeId on
        // the rooftop built in World.
        UnityHost.SetField(quests[6], "placeId", 1);
        var panel = Go("QuestPanel", hud);
        var questPanel = Add<QuestPanelUI>(panel, "missionText", Text("MissionText", panel.transform),
            "progressSlider", Add<Slider>(Go("Progress", panel.transform)), "progressText", Text("ProgressText", panel.transform),
            "questCountText", Text("QuestCount", panel.transform));
        // MissionManager sits at the scene root, with the quests array and the QuestPanelUI built
        // just above.
        Add<MissionManager>(Go("MissionManager"), "quests", quests, "questPanel", questPanel);

        var wallet = Go("RequestWallet", hud);
        var walletPanel = Go("WalletPanel", wallet.transform);
        var walletRequest = Add<RequestWalletPanel>(wallet, "inputField", Field("WalletInput", walletPanel.transform));
        // The submit button calls the RequestWalletPanel's OnSubmitButtonPress, so the panel
        // component is added first.
        Button("Button_SubmitWallet", walletPanel.transform, walletRequest.OnSubmitButtonPress);
    }

    /// <summary>
    /// The interactables along the avatar's way, twenty units apart on the x axis.
    /// </summary>
    private static void World()
    {
        // The wardrobe stands at x = 20. Its Meshes child holds an active jacket and an inactive
        // long-hair part, and MeshesT points at that child.
        var wardrobe = Interactable<Wearable>("Wardrobe", 20);
        var meshes = Go("Meshes", wardrobe.transform);
        Add<ClothPart>(Go("TORS_02_Jacket", meshes.transform), "itemData", new SaveItemInfo("TORS_02_Jacket", 0, 0));
        Add<ClothPart>(Go("HAIR_02_Long", meshes.transform, false), "itemData", new SaveItemInfo("HAIR_02_Long", 0, 0));
        UnityHost.SetField(wardrobe, "MeshesT", meshes.transform);

        // The coins stand at x = 40 and x = 44 and are told apart by their instID values, 11111
        // and 22222.
        UnityHost.SetField(Interactable<Collectable>("Coin1", 40), "instID", 11111);
        UnityHost.SetField(Interactable<Collectable>("Coin2", 44), "instID", 22222);

        // The car is built by hand, not through Interactable: it gets the Interactable layer, a
        // collider, a NetworkObject and a Seat child carrying a Socket.
        var carObject = Go("Car");
        carObject.transform.position = new Vector3(60, 0, 0);
        carObject.layer = Layers.Interactable;
        Add<BoxCollider>(carObject);
        Add<NetworkObject>(carObject);
        Go("Seat", carObject.transform).AddComponent<Socket>();
        // The tour starts where the car stands, (60, 0, 0), runs 30 units along z and then 30
        // along x to (90, 0, 30).
        var path = Add<PathCreator>(Go("TourPath"), "points", new[] { new Vector3(60, 0, 0), new Vector3(60, 0, 30), new Vector3(90, 0, 30) });
        // The tour is started with KeyCode.C, at a speed of 20, along the path above.
        Add<Car>(carObject, "RunCarKeyCode", KeyCode.C, "speed", 20f, "mPath", path, "carMusic", Blank<AudioClip>("CarMusic"));

        var domain = Go("DomainChecker");
        // The domain panel starts inactive, with its text fields and confirm button inside it.
        var domainPanel = Go("DomainPanel", domain.transform, false);
        Add<DomainChecker>(domain, "domainTxt", Text("Domain", domainPanel.transform), "websiteTxt", Text("Website", domainPanel.transform),
            "domainPanel", domainPanel, "confirmButton", Button("Button_ConfirmDomain", domainPanel.transform));
        // The land slot stands at x = 80; its SoldMarker child starts inactive.
        var slot = Interactable<SoldableSlot>("LandSlot", 80);
        UnityHost.SetField(slot, "soldObject", Go("SoldMarker", slot.transform, false));

        var rooftop = Go("Rooftop");
        rooftop.transform.position = new Vector3(100, 0, 0);
        var trigger = Add<BoxCollider>(rooftop);
        // The rooftop is a 4 by 4 by 4 trigger box centred at x = 100, so moving the avatar to
        // (100, 0, 0) puts it inside the box, where ReachPlace with placeId 1 sits.
        trigger.isTrigger = true;
        trigger.size = new Vector3(4, 4, 4);
        Add<ReachPlace>(rooftop, "placeId", 1);

        var earphone = Go("Earphone");
        // Both AudioSources sit on the one Earphone object, one as musicSource and one as
        // sfxSource.
        Add<Earphone>(earphone, "musicSource", Add<AudioSource>(earphone), "sfxSource", Add<AudioSource>(earphone),
            "defaultAmbience", Blank<AudioClip>("Ambience"));
    }

    /// <summary>
    /// The avatar: Player, Agent and its network parts, the chat bubble, the voice highlight, the interactor, the
    /// animator child and the name tag, on a collider tagged Player.
    /// </summary>
    private static GameObject PlayerBase()
    {
        // The avatar builds on the Player_Base asset object, tagged Player, with a collider and a
        // NetworkObject.
        var player = UnityHost.Asset("Player_Base");
        player.tag = "Player";
        Add<BoxCollider>(player);
        Add<NetworkObject>(player);
        var cameraRoot = Go("PlayerCameraRoot", player.transform);
        // The camera root sits 1.6 units above the avatar's origin and the head panel 2.2 units
        // above it.
        cameraRoot.transform.localPosition = new Vector3(0, 1.6f, 0);
        var geometry = Go("Geometry", player.transform);
        Add<Animator>(geometry);
        Add<AgentAnimationEventHandler>(geometry);
        var appearance = Add<AgentAppearance>(Go("Appearance", player.transform));
        // Two torso parts and two hair parts: when one item of a slot is worn,
        // AgentAppearance.Init hides the other.
        foreach (var part in new[] { "TORS_01_Shirt", "TORS_02_Jacket", "HAIR_01_Short", "HAIR_02_Long" })
            Add<ClothPart>(Go(part, appearance.transform), "itemData", new SaveItemInfo(part, 0, 0));
        var head = Go("HeadPanel", player.transform);
        head.transform.localPosition = new Vector3(0, 2.2f, 0);
        var interactor = Go("Interactor", player.transform);
        Add<Interactor>(interactor);
        // Agent gets the appearance, the head anchor, the AgentCanvas with its NameTag text, and
        // the interactor in playerObjects.
        Add<Agent>(player, "mAppearance", appearance, "panelPosition", head.transform,
            "headPanel", Add<AgentCanvas>(head, "nameText", Text("NameTag", head.transform)),
            "playerObjects", new UnityEngine.Object[] { interactor });
        Add<Player>(player, "playerCameraRoot", cameraRoot.transform, "playerParent", player.transform);
        Add<ThirdPersonController>(player);
        // The chat bubble starts inactive, with its text inside it.
        var bubble = Go("Bubble", player.transform, false);
        Add<Player_Chat>(player, "BubbleSpeechObject", bubble, "BubbleSpeechText", Text("BubbleText", bubble.transform));
        Add<VoiceHighlighter>(player, "_voiceHighlighter", Add<Image>(Go("VoiceHighlight", player.transform)));
        return player;
    }

    // ---------- building blocks ----------

    private static T Interactable<T>(string name, float x) where T : Interactable
    {
        // The object is placed at (x, 0, 0) on the Interactable layer with a box collider. Its
        // PanelPos child sits 1.5 units up and is handed to the component as panelPos.
        var go = Go(name);
        go.transform.position = new Vector3(x, 0, 0);
        go.layer = Layers.Interactable;
        Add<BoxCollider>(go);
        var anchor = Go("PanelPos", go.transform);
        anchor.transform.localPosition = new Vector3(0, 1.5f, 0);
        return Add<T>(go, "panelPos", anchor.transform);
    }

    /// <summary>
    /// Builds one gesture button with its data. The parameter string is both animationName and
    /// parameterName, so "Wave" names the clip and the parameter, and the button carries the Image
    /// and the data.
    /// </summary>
    private static void Gesture(Transform parent, string parameter, string description, int id)
    {
        var data = ScriptableObject.CreateInstance<AnimationPanelSCO>();
        data.animationName = parameter;
        data.animationDescription = description;
        data.parameterName = parameter;
        data.animationID = id;
        data.animationImage = Blank<Sprite>(parameter);
        var button = Button("Button_" + parameter, parent);
        Add<AnimationPart>(button.gameObject, "image", Add<Image>(button.gameObject), "animationData", data);
    }

    /// <summary>
    /// Creates the quest and sets ID, Description and maxQuestProgress by name; max is a float, so
    /// a count such as 2 is stored as 2f.
    /// </summary>
    private static T Quest<T>(int id, string description, float max) where T : QuestPartSC
    {
        var quest = ScriptableObject.CreateInstance<T>();
        UnityHost.SetField(quest, "ID", id);
        UnityHost.SetField(quest, "Description", description);
        UnityHost.SetField(quest, "maxQuestProgress", max);
        return quest;
    }

    /// <summary>
    /// A GameObject under the parent; children are parented before their components are added, as assets need.
    /// </summary>
    public static GameObject Go(string name, Transform parent = null, bool active = true)
    {
        var go = new GameObject(name);
        // SetParent with worldPositionStays false keeps the new object's identity local transform,
        // so a child starts at its parent's position.
        if (parent != null)
            go.transform.SetParent(parent, false);
        // Active state is set only after parenting; the objects passed false start hidden.
        go.SetActive(active);
        return go;
    }

    /// <summary>
    /// Adds a component and sets its serialized fields by name, as the scene file would.
    /// </summary>
    public static T Add<T>(GameObject go, params object[] fields) where T : Component
    {
        var component = go.AddComponent<T>();
        // The fields are read as pairs: the even indexes are names, cast to string, and the odd
        // ones their values. The list needs an even length, since an odd one reads fields[i + 1]
        // past the end and throws.
        for (var i = 0; i < fields.Length; i += 2)
            UnityHost.SetField(component, (string)fields[i], fields[i + 1]);
        return component;
    }

    public static TextMeshProUGUI Text(string name, Transform parent) => Add<TextMeshProUGUI>(Go(name, parent));

    public static TMP_InputField Field(string name, Transform parent) => Add<TMP_InputField>(Go(name, parent));

    public static Button Button(string name, Transform parent, UnityAction onClick = null)
    {
        var button = Add<Button>(Go(name, parent));
        // A listener is added only when one is given; otherwise the button has no click handler
        // from here.
        if (onClick != null)
            button.onClick.AddListener(onClick);
        return button;
    }

    /// <summary>
    /// A blank placeholder asset: no art is shipped.
    /// </summary>
    public static T Blank<T>(string name, params object[] fields) where T : UnityEngine.Object
    {
        // The true argument lets Activator use a non-public parameterless constructor. The name
        // and the paired fields are set afterwards, the same way Add sets them.
        var asset = (T)Activator.CreateInstance(typeof(T), true);
        asset.name = name;
        for (var i = 0; i < fields.Length; i += 2)
            UnityHost.SetField(asset, (string)fields[i], fields[i + 1]);
        return asset;
    }
}
