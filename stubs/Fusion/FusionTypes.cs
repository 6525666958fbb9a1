// Stand-in for Photon Fusion's value types, attributes and callback interface as the game uses them.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Fusion
{
    public enum GameMode
    {
        Shared
    }

    public enum ShutdownReason
    {
        Ok
    }

    [Flags]
    public enum NetworkObjectFlags
    {
        MasterClientObject = 1
    }

    [Flags]
    public enum RpcSources
    {
        StateAuthority = 1,
        InputAuthority = 2,
        All = 7
    }

    [Flags]
    public enum RpcTargets
    {
        All = 7
    }

    /// <summary>
    /// Marks a remote call. With one peer every target is this peer, so the method is an ordinary call.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    public class RpcAttribute : Attribute
    {
        public RpcAttribute(RpcSources sources, RpcTargets targets)
        {
        }
    }

    /// <summary>
    /// Marks a networked property; the runner calls the static method named by OnChanged when its value changes.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class NetworkedAttribute : Attribute
    {
        public string OnChanged { get; set; }
    }

    /// <summary>
    /// Marks a struct laid out by the weaver, with its size in 4-byte words.
    /// </summary>
    [AttributeUsage(AttributeTargets.Struct)]
    public class NetworkStructWeavedAttribute : Attribute
    {
        public NetworkStructWeavedAttribute(int wordCount)
        {
        }
    }

    /// <summary>
    /// What an OnChanged method receives: the behaviour whose property changed.
    /// </summary>
    public struct Changed<T> where T : NetworkBehaviour
    {
        internal Changed(T behaviour)
        {
            Behaviour = behaviour;
        }

        public T Behaviour { get; }
    }

    public interface INetworkStruct
    {
    }

    public interface INetworkInput
    {
    }

    public struct NetworkInput
    {
    }

    /// <summary>
    /// Fixed storage of 32 words: a NetworkString&lt;_32&gt; holds 32 characters.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 128)]
    public struct _32
    {
    }

    /// <summary>
    /// A string of at most as many characters as TSize has words; longer text is cut.
    /// </summary>
    public struct NetworkString<TSize> : IEquatable<NetworkString<TSize>> where TSize : unmanaged
    {
        private string _value;

        private static int Capacity => Unsafe.SizeOf<TSize>() / 4;

        public static implicit operator NetworkString<TSize>(string value)
        {
            if (value != null && value.Length > Capacity)
                value = value.Substring(0, Capacity);
            return new NetworkString<TSize> { _value = value };
        }

        public override string ToString() => _value ?? "";

        public bool Equals(NetworkString<TSize> other) => ToString() == other.ToString();

        public override bool Equals(object obj) => obj is NetworkString<TSize> other && Equals(other);

        public override int GetHashCode() => ToString().GetHashCode();
    }

    /// <summary>
    /// A player of the session; the default value is no player.
    /// </summary>
    public struct PlayerRef : IEquatable<PlayerRef>
    {
        internal PlayerRef(int id)
        {
            PlayerId = id;
        }

        public int PlayerId { get; }

        internal bool IsValid => PlayerId > 0;

        public bool Equals(PlayerRef other) => PlayerId == other.PlayerId;

        public override bool Equals(object obj) => obj is PlayerRef other && Equals(other);

        public override int GetHashCode() => PlayerId;

        public static bool operator ==(PlayerRef a, PlayerRef b) => a.PlayerId == b.PlayerId;

        public static bool operator !=(PlayerRef a, PlayerRef b) => a.PlayerId != b.PlayerId;

        public override string ToString() => IsValid ? "[Player:" + PlayerId + "]" : "[Player:None]";
    }

    /// <summary>
    /// A scene by build index; the default value is no scene.
    /// </summary>
    public struct SceneRef
    {
        private int _raw;

        internal int Index => _raw - 1;

        internal bool IsValid => _raw > 0;

        public static implicit operator SceneRef(int buildIndex) => new SceneRef { _raw = buildIndex + 1 };

        public static bool operator ==(SceneRef a, SceneRef b) => a._raw == b._raw;

        public static bool operator !=(SceneRef a, SceneRef b) => a._raw != b._raw;

        public override string ToString() => IsValid ? "[Scene:" + Index + "]" : "[Scene:None]";
    }

    public class SessionInfo
    {
        public string Name { get; internal set; }

        public string Region { get; internal set; }
    }

    public class StartGameArgs
    {
        public GameMode GameMode;
        public string SessionName;
        public NetworkSceneManagerBase SceneManager;
    }

    public static class NetworkRunnerCallbackArgs
    {
        public class ConnectRequest
        {
        }
    }

    public struct SimulationMessagePtr
    {
    }

    public class HostMigrationToken
    {
    }

    /// <summary>
    /// Session events; the runner calls them on the components of its GameObject that implement this.
    /// </summary>
    public interface INetworkRunnerCallbacks
    {
        void OnPlayerJoined(NetworkRunner runner, PlayerRef player);
        void OnPlayerLeft(NetworkRunner runner, PlayerRef player);
        void OnInput(NetworkRunner runner, NetworkInput input);
        void OnInputMissing(NetworkRunner runner, PlayerRef player, NetworkInput input);
        void OnShutdown(NetworkRunner runner, ShutdownReason shutdownReason);
        void OnConnectedToServer(NetworkRunner runner);
        void OnDisconnectedFromServer(NetworkRunner runner);
        void OnConnectRequest(NetworkRunner runner, NetworkRunnerCallbackArgs.ConnectRequest request, byte[] token);
        void OnConnectFailed(NetworkRunner runner, Sockets.NetAddress remoteAddress, Sockets.NetConnectFailedReason reason);
        void OnUserSimulationMessage(NetworkRunner runner, SimulationMessagePtr message);
        void OnSessionListUpdated(NetworkRunner runner, List<SessionInfo> sessionList);
        void OnCustomAuthenticationResponse(NetworkRunner runner, Dictionary<string, object> data);
        void OnHostMigration(NetworkRunner runner, HostMigrationToken hostMigrationToken);
        void OnReliableDataReceived(NetworkRunner runner, PlayerRef player, ArraySegment<byte> data);
        void OnSceneLoadDone(NetworkRunner runner);
        void OnSceneLoadStart(NetworkRunner runner);
    }

    /// <summary>
    /// Constraint of the game's spawn point managers.
    /// </summary>
    public interface ISpawnPointPrototype
    {
    }
}

namespace Fusion.Sockets
{
    public struct NetAddress
    {
    }

    /// <summary>
    /// Why a connection failed; with no network nothing fails.
    /// </summary>
    public enum NetConnectFailedReason
    {
    }
}
