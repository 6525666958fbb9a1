using UnityEngine;

/// <summary>
/// The mirror of an appearance stand, shown while the look is being changed.
/// </summary>
public class ChangeAppearanceController : MonoBehaviour
{
    [SerializeField] private GameObject mirror;

    public void ActivateMirror()
    {
        mirror.SetActive(true);
    }

    public void DeactivateMirror()
    {
        mirror.SetActive(false);
    }
}
