/// <summary>
/// Five UI panel kinds, numbered zero to four in order.
/// </summary>
public enum PanelTypes
{
    AnimationPanel,
    ChatPanel,
    SceneChangePanel,
    Settings,
    EditorContainer
}
