/*
 * Shows or hides the options panel by toggling this object's active state.
 */
using UnityEngine;

public class OptionsPanel : MonoBehaviour
{
    public void OnSetOptionsPanel(bool state)
    {
        gameObject.SetActive(state);
    }
}
