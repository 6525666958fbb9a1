/*
 * Mirrors loading progress onto a fill image: while enabled it listens to
 * MenuEvents.onLoadingScreen and sets fillAmount to each value received.
 */
using UnityEngine;
using UnityEngine.UI;

public class TransitionScene : MonoBehaviour
{
    [SerializeField] Image fillImage;

    void OnEnable()
    {
        MenuEvents.onLoadingScreen += Filler;
    }

    void Filler(float val)
    {
        fillImage.fillAmount = val;
    }

    /// <summary>
    /// Unsubscribes on disable; OnEnable subscribes again.
    /// </summary>
    void OnDisable()
    {
        MenuEvents.onLoadingScreen -= Filler;
    }
}
