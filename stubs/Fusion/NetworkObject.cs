// Stand-in for Fusion's NetworkObject and NetworkBehaviour: a networked object, its authorities and its spawn hooks.
using UnityEngine;

namespace Fusion
{
    /// <summary>
    /// The network identity of a GameObject; a runner gives it its authorities when it spawns or registers it.
    /// </summary>
    public class NetworkObject : MonoBehaviour
    {
        public NetworkObjectFlags Flags;

        public NetworkRunner Runner { get; internal set; }

        public PlayerRef StateAuthority { get; internal set; }

        public PlayerRef InputAuthority { get; internal set; }

        public bool HasStateAuthority => Runner != null && Runner.LocalPlayer.IsValid && StateAuthority == Runner.LocalPlayer;

        public bool HasInputAuthority => Runner != null && Runner.LocalPlayer.IsValid && InputAuthority == Runner.LocalPlayer;
    }

    /// <summary>
    /// A script of a networked object; Object and Runner are set when its NetworkObject is spawned.
    /// </summary>
    public class NetworkBehaviour : MonoBehaviour
    {
        public NetworkObject Object { get; internal set; }

        public NetworkRunner Runner { get; internal set; }

        public virtual void Spawned()
        {
        }

        public virtual void Despawned(NetworkRunner runner, bool hasState)
        {
        }
    }
}
