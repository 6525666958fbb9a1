/*
 * Interactable whose only effect is a one-second "Coming Soon!" message, shown under an editor-set
 * interaction name.
 */
using UnityEngine;

public class ComingSoonInteractable : Interactable
{
    [SerializeField] string interactionName = "Interact";

    public override string GetInteractionName()
    {
        return interactionName;
    }

    public override void OnInteract(Agent agent)
    {
        GameEvents.Fire_onTimedInfo("Coming Soon!",1f);
    }
}
