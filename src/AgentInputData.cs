using Fusion;

/// <summary>
/// Stores the input of the local agent.
/// </summary>
public class AgentInputData : INetworkInput
{
}
