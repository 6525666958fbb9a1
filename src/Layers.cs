/// <summary>
/// Keeps a string constant, Interactable, beside an int constant of 6 under the same name.
/// </summary>
public class Layers
{
    public const string Interactable_S = "Interactable";

    public const int Interactable = 6;
}
