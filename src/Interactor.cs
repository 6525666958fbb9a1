using System;
using UnityEngine;

/// <summary>
/// Lets the player use the nearest IInteractable in range with E, and leave a stat with E.
/// </summary>
public class Interactor : MonoBehaviour
{
    [SerializeField] private float range = 2f;

    [NonSerialized] public bool canInteract = true;

    private Agent agent;
    private IInteractable current;

    private void Awake()
    {
        agent = GetComponentInParent<Agent>();
    }

    private void Update()
    {
        var nearest = canInteract ? FindNearest() : null;
        if (nearest != current)
        {
            current = nearest;
            GameEvents.Fire_onInteractableActive(current);
        }

        if (!canInteract || !Input.GetKeyDown(KeyCode.E))
            return;

        if (agent.isInStat)
        {
            if (agent.isExitableStat)
                agent.StatExit();
        }
        else if (current != null)
        {
            current.OnInteract(agent);
        }
    }

    /// <summary>
    /// The closest usable interactable on the Interactable layer within range, the own agent aside.
    /// </summary>
    private IInteractable FindNearest()
    {
        Vector3 position = transform.position;
        IInteractable nearest = null;
        float nearestDistance = float.MaxValue;
        foreach (var collider in Physics.OverlapSphere(position, range, 1 << Layers.Interactable))
        {
            var interactable = collider.GetComponentInParent<IInteractable>();
            if (interactable == null || ReferenceEquals(interactable, agent) || !interactable.CanInteract())
                continue;

            float distance = Vector3.Distance(position, interactable.GetPos());
            if (distance < nearestDistance)
            {
                nearest = interactable;
                nearestDistance = distance;
            }
        }
        return nearest;
    }
}
