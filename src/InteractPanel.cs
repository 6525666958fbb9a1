/*
 * Floats an interaction prompt over the current interactable. GameEvents.onInteractableActive sets
 * or clears the target and its text, and Update hides the prompt unless a target exists, lies in
 * front of the player camera and the player's agent has isInStat false, otherwise placing it at
 * the target's anchor projected to screen space. It stays disabled until the player is
 * initialized, since the view check needs the camera root.
 */
using UnityEngine;
using TMPro;

public class InteractPanel : MonoBehaviour
{
    [SerializeField] TextMeshProUGUI interactText;

    Transform mT;
    Transform playerCameraRoot;

    IInteractable currIntr;

    CanvasGroup canvasGroup;

    private void Awake()
    {
        mT = transform;
        canvasGroup = GetComponent<CanvasGroup>();
        GameEvents.onInteractableActive += onCanInteract;

        GameEvents.onPlayerInitialized += (player) =>
        {
            playerCameraRoot = player.playerCameraRoot;
            enabled = true;
        };

        enabled = false;
        canvasGroup.alpha = 0;
    }

    [ContextMenu("debug")]
    void debug()
    {
        Debug.Log(currIntr + " cur " + (currIntr == null));
    }

    private void Update()
    {
        // If the target is a Unity object that has been destroyed, Equals(null) returns true even
        // though the interface reference itself is not null.
        if(currIntr == null || currIntr.Equals(null) || !isFrontOfView() || MonoSingleton<Player>.Instance.mAgent.isInStat)
        {
            canvasGroup.alpha = 0;
            return;
        }

        canvasGroup.alpha = 1;
        mT.position = Camera.main.WorldToScreenPoint(currIntr.GetPanelAnchorPos());
    }

    void onCanInteract(IInteractable interactable)
    {
        if(interactable == null)
        {
            canvasGroup.alpha = 0;
        }
        else
        {
            interactText.text = "\"E\" to " + interactable.GetInteractionName();
        }

        currIntr = interactable;

        // Running Update at once refreshes the prompt in the same frame; while disabled it is
        // skipped because playerCameraRoot is not set yet.
        if(enabled)
        {
            Update();
        }
    }

    bool isFrontOfView()
    {
        return 0 < Vector3.Dot(playerCameraRoot.forward, (currIntr.GetPos() - playerCameraRoot.position));
    }
}
