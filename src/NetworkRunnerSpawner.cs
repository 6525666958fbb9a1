/*
 * Creates a network runner from the prefab when none exists. Otherwise it raises the scene-loaded
 * hook so the existing spawner places an avatar.
 */
using Fusion;
using UnityEngine;

public class NetworkRunnerSpawner : MonoBehaviour
{
    [SerializeField]
    NetworkRunner networkRunnerPrefab;

    private void Awake()
    {
        var runner = FindObjectOfType<NetworkRunner>();
        if (runner == null)
        {
            Instantiate(networkRunnerPrefab);
        }
        else
        {
            StaticEvents.OnSceneLoaded();
        }
    }
}
