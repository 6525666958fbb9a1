/*
 * Contract for things an agent can interact with, giving name and positions.
 */
using UnityEngine;

public interface IInteractable
{
    void OnInteract(Agent agent);
    string GetInteractionName();

    bool CanInteract();
    Vector3 GetPanelAnchorPos();
    Vector3 GetPos();
}
