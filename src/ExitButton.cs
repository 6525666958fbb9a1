/*
 * Quits the application when the button's click handler runs.
 */
using UnityEngine;

public class ExitButton : MonoBehaviour
{
    public void OnButtonClick()
    {
        Application.Quit();
    }
}
