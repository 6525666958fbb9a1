using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Drives the fill image from loading progress events.
/// </summary>
public class TransitionScene : MonoBehaviour
{
    [SerializeField] Image fillImage;

    void Awake()
    {
        MenuEvents.onLoadingScreen += Filler;
    }

    void Filler(float val)
    {
        fillImage.fillAmount = val;
    }

    /// <summary>
    /// Unsubscribes on disable but subscribes only in Awake, so after re-enabling it stays
    /// unsubscribed.
    /// </summary>
    void OnDisable()
    {
        MenuEvents.onLoadingScreen -= Filler;
    }
}
