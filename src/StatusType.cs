/// <summary>
/// Outcome of an operation: Error is zero, Success is one.
/// </summary>
public enum StatusType
{
    Error,
    Success
}
