using Fusion;
using UnityEngine;

/// <summary>
/// Something agents sit on, one a Socket under it. A seated agent rides with its seat until the stat
/// ends.
/// </summary>
public class Sittable : NetworkBehaviour, IInteractable
{
    [SerializeField] private string interactionName = "Sit";
    [SerializeField] private string parameterName = "Sit";

    protected Socket[] sockets;
    protected Vector3 begPos;
    protected Transform mT { get; private set; }

    protected virtual void Awake()
    {
        mT = transform;
        sockets = GetComponentsInChildren<Socket>();
    }

    public string GetInteractionName()
    {
        return interactionName;
    }

    public bool CanInteract()
    {
        return FreeSocket() != null;
    }

    public Vector3 GetPanelAnchorPos()
    {
        return mT.position;
    }

    public Vector3 GetPos()
    {
        return mT.position;
    }

    /// <summary>
    /// Seats the agent in a free socket through a fixed-position stat; the seat is freed when the
    /// stat ends.
    /// </summary>
    public virtual void OnInteract(Agent agent)
    {
        Socket socket = FreeSocket();
        if (socket == null)
            return;

        socket.fillerObj = agent.gameObject;
        AgentStat stat = new AgentStat(parameterName, socket.transform.GetPosRot());
        stat.onEndAction += () =>
        {
            socket.fillerObj = null;
            agent.transform.SetParent(null);
        };
        agent.StatEnter(stat);
        agent.transform.SetParent(socket.transform);
    }

    private Socket FreeSocket()
    {
        foreach (Socket s in sockets)
        {
            if (s.fillerObj == null)
                return s;
        }
        return null;
    }
}
