/// <summary>
/// Holds two string constants, Main and Speed, each equal to its own name.
/// </summary>
public class AnimParameters
{
    public const string Main = "Main";
    public const string Speed = "Speed";
}
