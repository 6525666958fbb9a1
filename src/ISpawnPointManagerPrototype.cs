using UnityEngine;
using Fusion;





/// <summary>
/// Base interface for spawn point managers.
/// </summary>
public interface ISpawnPointManagerPrototype<T> where T : Component, ISpawnPointPrototype
{
    /// <summary>
    /// Collect spawn points.
    /// </summary>
    void CollectSpawnPoints(NetworkRunner runner);

    /// <summary>
    /// Get next spawn point.
    /// </summary>
    Transform GetNextSpawnPoint(NetworkRunner runner, PlayerRef player, bool skipIfBlocked = true);
}
