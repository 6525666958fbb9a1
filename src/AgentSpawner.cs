/*
 * Starts a shared Fusion session named after the active scene, spawns one avatar for the local
 * player and registers the scene's network objects with the runner. Awake caches the runner and
 * avatar prefab, subscribes StartGame to scene changes and SpawnLocal to scene-load events, and
 * Start opens the first session. Runner callbacks turn connection results into GameEvents, and
 * OnConnectedToServer spawns the avatar before registering scene objects. While localNetworkObj
 * holds an avatar, SpawnLocal creates no other, and a server disconnect shuts the runner down.
 * FusionTest is a behaviour worked from the inspector whose networked int and struct log each
 * change.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Fusion;
using Fusion.Sockets;
using UnityEngine;
using UnityEngine.SceneManagement;

public class AgentSpawner : MonoSingleton<AgentSpawner>, INetworkRunnerCallbacks
{
    /// <summary>
    /// Shared by every instance; Awake sets it from this object's own component, and the Runner
    /// getter searches the scene only when it is null.
    /// </summary>
    private static NetworkRunner _runner;
    public static NetworkRunner Runner
    {
        get
        {
            if (_runner == null)
                _runner = FindObjectOfType<NetworkRunner>();
            return _runner;
        }
    }
    SpawnPoint spawnPoint;
    /// <summary>
    /// Non-null once the local avatar exists; it blocks further spawns and lets a disconnect shut
    /// the runner down.
    /// </summary>
    NetworkObject localNetworkObj;
    GameObject _playerPrefab;

    NetworkObject[] sceneObjects;

    private void Awake()
    {
        _runner = GetComponent<NetworkRunner>();

        _playerPrefab = Resources.Load<GameObject>("Player_Base");
        // StartGame's int parameter has a default, so it fits the Action<int> event, yet the
        // session is still named after whichever scene is active when it runs.
        StaticEvents.onSceneChange += StartGame;
        StaticEvents.OnSceneLoaded += SpawnLocal;
    }
    private void Start()
    {
        StartGame();
    }

    /// <summary>
    /// Start calls this with no argument, so sceneRef is -1 on the first run. Because the session
    /// name is the active scene's name, players in different scenes join different sessions.
    /// </summary>
    async void StartGame(int sceneRef = -1)
    {
        // Let the Fusion runner know that we will be providing user input
        Runner.ProvideInput = true;

        // Start or join (depends on gamemode) a session with a specific name
        await Runner.StartGame(new StartGameArgs()
        {
            GameMode = GameMode.Shared,
            SessionName = UnityEngine.SceneManagement.SceneManager.GetActiveScene().name,

            SceneManager = Runner.gameObject.GetComponent<NetworkSceneManagerMetaverse>()
        });
        Debug.Log("Game started");
    }

    public void OnPlayerJoined(NetworkRunner runner, PlayerRef player)
    {

    }

    public void OnPlayerLeft(NetworkRunner runner, PlayerRef player)
    {

    }

    public void OnInput(NetworkRunner runner, NetworkInput input)
    {
    }

    public void OnInputMissing(NetworkRunner runner, PlayerRef player, NetworkInput input)
    {
    }

    public void OnShutdown(NetworkRunner runner, ShutdownReason shutdownReason)
    {
        // LoadingMulti shows its error panel for this text and logs it as an error unless it reads
        // Ok, Fusion's reason for a normal shutdown.
        GameEvents.Fire_onPlayerConnectionFailed(shutdownReason.ToString());
        Debug.Log(shutdownReason);
    }

    public void OnConnectedToServer(NetworkRunner runner)
    {
        GameEvents.Fire_onPlayerConnected();
        SpawnLocal();
        AssignSceneObjects();
    }

    public void OnDisconnectedFromServer(NetworkRunner runner)
    {
        // A runner that never spawned a local avatar keeps running.
        if (localNetworkObj != null)
            Runner.Shutdown();
    }

    public void OnConnectRequest(NetworkRunner runner, NetworkRunnerCallbackArgs.ConnectRequest request, byte[] token)
    {
    }
    public void OnConnectFailed(NetworkRunner runner, NetAddress remoteAddress, NetConnectFailedReason reason)
    {
        GameEvents.Fire_onPlayerConnectionFailed(reason.ToString());
        Debug.LogError("Conn fail");

    }

    public void OnUserSimulationMessage(NetworkRunner runner, SimulationMessagePtr message)
    {
    }
    public void OnSessionListUpdated(NetworkRunner runner, List<SessionInfo> sessionList)
    {
    }
    public void OnCustomAuthenticationResponse(NetworkRunner runner, Dictionary<string, object> data)
    {
    }

    public void OnHostMigration(NetworkRunner runner, HostMigrationToken hostMigrationToken)
    {
    }

    public void OnReliableDataReceived(NetworkRunner runner, PlayerRef player, ArraySegment<byte> data)
    {
    }

    public void OnSceneLoadDone(NetworkRunner runner)
    {
        Debug.Log("New scene loaded");
        GameEvents.Fire_onPlayerConnected();
        spawnPoint = FindObjectOfType<SpawnPoint>();
    }

    public void OnSceneLoadStart(NetworkRunner runner)
    {
    }

    /// <summary>
    /// Can run from both OnConnectedToServer and OnSceneLoaded; an avatar is spawned only while
    /// none of ours lives.
    /// </summary>
    void SpawnLocal()
    {
        Debug.Log("Character Spawned");
        PlayerRef player = Runner.LocalPlayer;
        spawnPoint = FindObjectOfType<SpawnPoint>();

        // Spawn the player avatar for us
        if (spawnPoint == null)
        {
            Debug.LogError("No spawn point found");
            return;
        }
        // Checked after the spawn-point search, so a missing spawn point logs an error even when
        // an avatar already exists.
        if (localNetworkObj != null)
            return;

        localNetworkObj = Runner.Spawn(_playerPrefab, spawnPoint.GetRandomPoint(), Quaternion.identity, player, null, default, true);

        // Keep track of the player avatar
        Runner.SetPlayerObject(player, localNetworkObj);
        GameEvents.Fire_onPlayerConnected();
    }

    public static void AssignSceneObjects()
    {
        // FindObjectsOfType returns only active objects, and objects flagged MasterClientObject
        // are dropped. The method is static, so it stores the result through the singleton
        // instance.
        MonoSingleton<AgentSpawner>.Instance.sceneObjects = FindObjectsOfType<NetworkObject>().Where(s => !s.Flags.HasFlag(NetworkObjectFlags.MasterClientObject)).ToArray();
        Runner.RegisterSceneObjects(MonoSingleton<AgentSpawner>.Instance.sceneObjects);

    }
}

public class FusionTest : NetworkBehaviour
{
    [Networked(OnChanged = nameof(LogChange))]
    public int sayi { get; set; } = 0;


    [SerializeField] NetworkObject o;

    [Networked(OnChanged = nameof(LogChange))]
    public AgentDataStruct stru { get; set; }
    private NetworkRunner _runner;

    public override void Spawned()
    {
        base.Spawned();
        Debug.Log("spawned " + gameObject);
    }

    static void LogChange(Changed<FusionTest> changed)
    {
        Debug.Log(changed.Behaviour);
    }

    [ContextMenu("Set Int")]
    void SetInt()
    {
        _runner = FindObjectOfType<NetworkRunner>();
        NetworkObject[] objects = new[] { o };
        Debug.Log("Runner " + _runner);
        _runner.RegisterSceneObjects(objects);
        Debug.Log("Authb " + o.HasStateAuthority);
        Debug.Log("Auth " + o.StateAuthority);
        sayi = 3;
        Debug.Log("Sayi " + sayi);
    }

    [ContextMenu("Set string")]
    void SetStr()
    {
        // The struct property hands back a copy, so the name is changed on that copy and the whole
        // struct is assigned back. Only that assignment writes networked state. The integer
        // Random.Range excludes its upper bound, so names run from newStr111 to newStr998.
        var copy = stru;
        copy.name = "newStr" + UnityEngine.Random.Range(111, 999);
        stru = copy;
        Debug.Log("Set string: " + stru.name);
    }

    [ContextMenu("Get string")]
    void GetStr()
    {
        Debug.Log("Get String: " + stru.name);
    }
    [ContextMenu("Check")]
    void Check()
    {

    }
}
