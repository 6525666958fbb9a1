/// <summary>
/// Two values, Male and Female, numbered zero and one.
/// </summary>
public enum Gender
{
    Male,
    Female
}
