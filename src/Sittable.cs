using DG.Tweening;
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
        // The glide to the seat runs in the seat's space, so it ends on a seat that already moves.
        agent.transform.DOKill();
        agent.transform.DOLocalMove(Vector3.zero, 0.5f);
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
