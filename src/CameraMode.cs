/// <summary>
/// Five camera modes, numbered zero to four in declared order.
/// </summary>
public enum CameraMode
{
    ThirdPerson,
    FreeLook,
    WideView,
    CharacterAppearance,
    Cinematic,
}
