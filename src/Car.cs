/*
 * Moves a seated car along a path at constant speed when the start key is pressed, and otherwise
 * bobs it around its starting position. Starting runs through an RPC targeting all peers, and
 * reaching the path's end stops the tour.
 */
using UnityEngine;
using Fusion;
using PathCreation;

/// <summary>
/// Interactable object with multiple seats.
/// Drives along a path when started, otherwise idles with a breathing motion.
/// </summary>
public class Car : Sittable
{
    [Header("Car")]
    [SerializeField] KeyCode RunCarKeyCode;
    [SerializeField] float speed;
    [SerializeField] PathCreator mPath;

    [Header("Idle Breathe")]
    [SerializeField] float breatheWavelength = 0.4f;
    [SerializeField] float breathePeriod = 1f;
    [SerializeField] AudioClip carMusic;

    Coroutine breathingCoroutine;
    bool isWorking;
    /// <summary>
    /// Distance travelled along the path; it is reset to 0 on each start and clamped to the path
    /// length.
    /// </summary>
    float pathPos;
    void Start()
    {
        begPos = mT.position;
    }

    public override void OnInteract(Agent agent)
    {
        base.OnInteract(agent);
        GameEvents.Fire_onTimedInfo("Press " + RunCarKeyCode + " to start tour", 2f);
        GameEvents.Fire_onCameraMode(CameraMode.WideView);
    }

    void Update()
    {
        if (Input.GetKeyDown(RunCarKeyCode))
        {
            if (isPlayerSitting() && !isWorking)
            {
                RPC_RunCar();
            }
        }

        if (isWorking)
        {
            pathPos += Time.deltaTime * speed;
            // Clamping lets the exact equality test below succeed, because once the sum passes the
            // length pathPos becomes exactly that length.
            pathPos = Mathf.Clamp(pathPos, 0f, mPath.path.length);
            mT.position = mPath.path.GetPointAtDistance(pathPos);
            // Only the path's yaw is used, offset by 90 degrees, so the car stays level on sloped
            // paths.
            mT.eulerAngles = new Vector3(0,
                                        mPath.path.GetRotationAtDistance(pathPos).eulerAngles.y - 90,
                                        0);

            if (pathPos == mPath.path.length)
            {
                isWorking = false;
                if (isPlayerSitting())
                {
                    MonoSingleton<Player>.Instance.canInteract = true;
                    GameEvents.Fire_onMusicStop();
                }
            }
        }
        else
        {
            // With breathePeriod 1 and breatheWavelength 0.4, the car moves between 0.4 above and
            // 0.4 below begPos once per second.
            var y = Mathf.Sin(Time.time * Mathf.PI * 2f / breathePeriod) * breatheWavelength;
            mT.position = begPos + Vector3.up * y;
        }
    }

    [Rpc(RpcSources.All, RpcTargets.All)]
    void RPC_RunCar()
    {
        isWorking = true;
        pathPos = 0f;
        if (isPlayerSitting())
        {
            MonoSingleton<Player>.Instance.canInteract = false;
            GameEvents.Fire_onCloseInfo();
            GameEvents.Fire_onMusicPlay(carMusic);
            GameEvents.Fire_onCarUsed(); //quests
        }
    }

    bool isPlayerSitting()
    {
        // True if any socket holds an object, whichever agent it is.
        foreach (Socket s in sockets)
        {
            if (s.fillerObj != null)
            {
                return true;
            }
        }
        return false;
    }
}
