/// <summary>
/// Something an agent can use, with a display name for the action.
/// </summary>
public interface IInteractable
{
    void OnInteract(Agent agent);
    string GetInteractionName();

    bool CanInteract();
}
