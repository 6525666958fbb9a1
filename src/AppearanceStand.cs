/*
 * Puts the local player's agent into an appearance-editing state posed at the socket transform and
 * brings it back out, switching the camera between appearance and third-person modes.
 */
using UnityEngine;
using UnityEngine.UIElements;

public class AppearanceStand : MonoBehaviour
{
    [SerializeField] private Transform socket;
    public void EnterStat()
    {
        AgentStat stat = new AgentStat("specAppearance", socket.GetPosRot());
        ChangeAppearanceController controller = GetComponentInChildren<ChangeAppearanceController>();
        // The child controller is captured on entry, and its mirror is turned off whenever the
        // state ends.
        stat.onEndAction += () =>
        {
            controller.DeactivateMirror();
        };
        stat.cameraMode = CameraMode.CharacterAppearance;
        Player.Instance.mAgent.StatEnter(stat);
    }

    public void ExitStat()
    {
        GameEvents.Fire_onCameraMode(CameraMode.ThirdPerson);
        Player.Instance.mAgent.StatExit();
    }
}
