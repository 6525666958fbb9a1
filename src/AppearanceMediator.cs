using UnityEngine;

/// <summary>
/// Links the character editor's appearance to the saved agent data.
/// </summary>
public class AppearanceMediator : MonoBehaviour
{
    [SerializeField] private AgentAppearance appearance;

    /// <summary>
    /// Saves the shown appearance, keeping the saved name.
    /// </summary>
    public void SaveSettings()
    {
        var data = SaveManager.MyAgentData;
        data.appearance = appearance.data;
        SaveManager.MyAgentData = data;
    }
}
