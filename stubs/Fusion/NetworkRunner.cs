// Stand-in for Fusion's NetworkRunner: a Shared-mode session of this one peer, with no network.
using System.Collections.Generic;
using System.Reflection;
using System.Threading.Tasks;
using UnityEngine;

namespace Fusion
{
    public delegate void OnBeforeSpawned(NetworkRunner runner, NetworkObject obj);

    public struct NetworkObjectPredictionKey
    {
    }

    /// <summary>
    /// Opens a session on StartGame, spawns and registers network objects, watches their
    /// [Networked(OnChanged)] properties and completes its tasks from its Update, on the frames.
    /// </summary>
    public class NetworkRunner : MonoBehaviour
    {
        private class Watch
        {
            public NetworkBehaviour behaviour;
            public PropertyInfo property;
            public MethodInfo onChanged;
            public object last;
        }

        private readonly List<NetworkObject> _objects = new List<NetworkObject>();
        private readonly List<Watch> _watches = new List<Watch>();
        private TaskCompletionSource _starting;
        private TaskCompletionSource _shutdown;
        private bool _started;

        public bool ProvideInput { get; set; }

        public PlayerRef LocalPlayer { get; private set; }

        public SessionInfo SessionInfo { get; private set; }

        /// <summary>
        /// Opens the session, joins the local player, then lets the scene manager adopt the active
        /// scene; the task completes on the frame after the scene's objects are registered.
        /// </summary>
        public Task StartGame(StartGameArgs args)
        {
            _starting = new TaskCompletionSource();
            SessionInfo = new SessionInfo { Name = args.SessionName, Region = "local" };
            LocalPlayer = new PlayerRef(1);
            Callbacks(c => c.OnPlayerJoined(this, LocalPlayer));
            Callbacks(c => c.OnConnectedToServer(this));
            Callbacks(c => c.OnSceneLoadStart(this));
            if (args.SceneManager != null)
                args.SceneManager.LoadScene(this, UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex);
            else
                SceneLoaded(new NetworkObject[0]);
            return _starting.Task;
        }

        internal void SceneLoaded(IEnumerable<NetworkObject> sceneObjects)
        {
            RegisterSceneObjects(sceneObjects);
            Callbacks(c => c.OnSceneLoadDone(this));
            _started = true;
        }

        /// <summary>
        /// Instantiates the prefab and spawns its NetworkObject with the given player as its authorities.
        /// </summary>
        public NetworkObject Spawn(GameObject prefab, Vector3 position, Quaternion rotation, PlayerRef inputAuthority,
            OnBeforeSpawned onBeforeSpawned = null, NetworkObjectPredictionKey? predictionKey = null, bool predictedSpawn = false)
        {
            var go = Instantiate(prefab);
            go.transform.position = position;
            go.transform.rotation = rotation;
            var obj = go.GetComponent<NetworkObject>();
            Attach(obj, inputAuthority, inputAuthority, onBeforeSpawned);
            return obj;
        }

        /// <summary>
        /// Nothing here asks for a player's object back, so it is not kept.
        /// </summary>
        public void SetPlayerObject(PlayerRef player, NetworkObject obj)
        {
        }

        /// <summary>
        /// Spawns scene objects with the local player as their state authority; ones already spawned are skipped.
        /// </summary>
        public void RegisterSceneObjects(IEnumerable<NetworkObject> objects)
        {
            foreach (var obj in objects)
            {
                if (obj != null && obj.Runner == null)
                    Attach(obj, LocalPlayer, default, null);
            }
        }

        /// <summary>
        /// Despawns everything, reports OnShutdown and destroys the runner's GameObject; the task
        /// completes when it is destroyed.
        /// </summary>
        public Task Shutdown()
        {
            if (_shutdown != null)
                return _shutdown.Task;
            _shutdown = new TaskCompletionSource();
            DespawnAll();
            Callbacks(c => c.OnShutdown(this, ShutdownReason.Ok));
            Destroy(gameObject);
            return _shutdown.Task;
        }

        private void DespawnAll()
        {
            foreach (var obj in _objects.ToArray())
            {
                if (obj == null)
                    continue;
                foreach (var b in obj.GetComponentsInChildren<NetworkBehaviour>(true))
                {
                    if (b.Object == obj)
                        b.Despawned(this, false);
                }
            }
            _objects.Clear();
            _watches.Clear();
        }

        /// <summary>
        /// Calls each callbacks component of this GameObject; an exception is logged, as the session goes on.
        /// </summary>
        private void Callbacks(System.Action<INetworkRunnerCallbacks> call)
        {
            foreach (var c in GetComponents<INetworkRunnerCallbacks>())
            {
                try
                {
                    call(c);
                }
                catch (System.Exception e)
                {
                    Debug.LogError(e);
                }
            }
        }

        private void Attach(NetworkObject obj, PlayerRef state, PlayerRef input, OnBeforeSpawned onBeforeSpawned)
        {
            obj.Runner = this;
            obj.StateAuthority = state;
            obj.InputAuthority = input;
            _objects.Add(obj);
            var spawning = new List<NetworkBehaviour>();
            foreach (var b in obj.GetComponentsInChildren<NetworkBehaviour>(true))
            {
                if (b.Object != null)
                    continue;
                b.Object = obj;
                b.Runner = this;
                spawning.Add(b);
                WatchProperties(b);
            }
            onBeforeSpawned?.Invoke(this, obj);
            foreach (var b in spawning)
                b.Spawned();
        }

        /// <summary>
        /// Records the current value of each [Networked(OnChanged = ...)] property of the behaviour.
        /// </summary>
        private void WatchProperties(NetworkBehaviour b)
        {
            const BindingFlags all = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (var type = b.GetType(); type != typeof(NetworkBehaviour); type = type.BaseType)
            {
                foreach (var p in type.GetProperties(all | BindingFlags.Instance))
                {
                    var name = p.GetCustomAttribute<NetworkedAttribute>()?.OnChanged;
                    if (name == null)
                        continue;
                    _watches.Add(new Watch
                    {
                        behaviour = b,
                        property = p,
                        onChanged = type.GetMethod(name, all | BindingFlags.Static),
                        last = p.GetValue(b)
                    });
                }
            }
        }

        private void Update()
        {
            for (var i = 0; i < _watches.Count; i++)
            {
                var w = _watches[i];
                if (w.behaviour == null)
                    continue;
                var value = w.property.GetValue(w.behaviour);
                if (Equals(value, w.last))
                    continue;
                w.last = value;
                var changed = System.Activator.CreateInstance(w.onChanged.GetParameters()[0].ParameterType,
                    BindingFlags.Instance | BindingFlags.NonPublic, null, new object[] { w.behaviour }, null);
                w.onChanged.Invoke(null, BindingFlags.DoNotWrapExceptions, null, new[] { changed }, null);
            }
            if (_started)
            {
                _started = false;
                _starting.SetResult();
            }
        }

        /// <summary>
        /// A runner destroyed while it runs, with its scene, despawns what it spawned.
        /// </summary>
        private void OnDestroy()
        {
            if (_shutdown == null)
                DespawnAll();
            _shutdown?.TrySetResult();
        }
    }
}
