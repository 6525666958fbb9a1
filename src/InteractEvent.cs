/*
 * Interactable that runs whatever listeners are attached to its UnityEvent, shown under a
 * configurable name.
 */
using UnityEngine;
using UnityEngine.Events;

public class InteractEvent : Interactable
{
    [SerializeField] string InteractionName = "Interact";
    public UnityEvent onInteract = new UnityEvent();

    public override string GetInteractionName()
    {
        return InteractionName;
    }

    public override void OnInteract(Agent agent)
    {
        onInteract?.Invoke();
    }
}
