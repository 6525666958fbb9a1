using UnityEngine;

/// <summary>
/// Base interactable class.
/// Allows Interaction name and panel position set in editor.
/// Anchor is the reference to move UI panel to in screen space.
/// </summary>
[RequireComponent(typeof(Collider))]
public abstract class Interactable : MonoBehaviour, IInteractable
{
    [Tooltip("Interactable panel position")][SerializeField] Transform panelPos;

    Transform _mT;
    protected bool canInteract = true;

    /// <summary>
    /// Localized Transform component
    /// </summary>
    protected Transform mT
    {
        get
        {
            // Caches the transform on first use.
            if (_mT == null)
            {
                _mT = transform;
            }

            return _mT;
        }
    }

    public abstract string GetInteractionName();
    public abstract void OnInteract(Agent agent);

    public virtual bool CanInteract()
    {
        // activeSelf ignores parents, so a child of an inactive parent still reports true.
        return canInteract && gameObject.activeSelf;
    }

    public Vector3 GetPos()
    {
        return mT.position;
    }
    public Vector3 GetPanelAnchorPos()
    {
        // panelPos must be assigned, or this throws.
        return panelPos.position;
    }

    protected virtual void OnValidate()
    {
        if (panelPos != null)
        {
            // Runs in the editor and renames the assigned panel transform.
            panelPos.name = "PanelPos";
        }
    }
}
