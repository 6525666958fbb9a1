/*
 * Raises the reach-place event with placeId when a Player-tagged avatar this client has state
 * authority over enters the trigger.
 */
using Fusion;
using UnityEngine;

[RequireComponent(typeof(Collider))]
public class ReachPlace : MonoBehaviour
{
    [SerializeField]
    int placeId;
    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player") && other.GetComponent<NetworkObject>().HasStateAuthority)
            GameEvents.Fire_onReachPlace(placeId);
    }
}
