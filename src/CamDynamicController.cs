/*
 * Switches between the virtual cameras and a free-flying camera when camera-mode events arrive. It
 * points every virtual camera at the player once the player is initialized, and toggles cinematic
 * mode from a three-key combination.
 */
using Cinemachine;
using UnityEngine;

public class CamDynamicController : MonoBehaviour
{
    /// <summary>
    /// Indexed by the integer value of CameraMode, so the array order must match the enum; entry i
    /// is enabled only when the mode cast to int equals i.
    /// </summary>
    [SerializeField] CinemachineVirtualCamera[] cameraModes;

    private FlyCamera flyCamera;
    private bool isCinematicCamActive;

    //UI Events
    void Awake()
    {
        flyCamera = Camera.main.GetComponent<FlyCamera>();

        GameEvents.onCameraMode += OnCameraMode;
        GameEvents.onPlayerInitialized += OnPlayerInitialized;
    }

    void OnCameraMode(CameraMode mode)
    {
        if (mode == CameraMode.Cinematic)
        {
            SetCinematicCamera(true);
        }
        else
        {
            // Leaving cinematic mode first re-enables all virtual cameras and turns off the fly
            // camera, then the loop below keeps only the selected one on.
            if (isCinematicCamActive)
            {
                SetCinematicCamera(false);
            }

            for (int i = 0; i < cameraModes.Length; i++)
            {
                cameraModes[i].enabled = i == (int)mode;
            }
        }
    }

    void OnPlayerInitialized(Player player)
    {
        foreach (var cam in cameraModes)
        {
            cam.Follow = player.playerCameraRoot;
            cam.LookAt = player.playerParent;
        }
    }

    void OnDestroy()
    {
        GameEvents.onCameraMode -= OnCameraMode;
        GameEvents.onPlayerInitialized -= OnPlayerInitialized;
    }

    void Update()
    {
        if (Input.GetKey(KeyCode.H) && Input.GetKey(KeyCode.K) && Input.GetKeyDown(KeyCode.F)) // hk: hide key :D
        {
            // Goes through the event rather than calling SetCinematicCamera, so other listeners
            // see the switch; from cinematic it returns to WideView.
            GameEvents.Fire_onCameraMode(isCinematicCamActive ? CameraMode.WideView : CameraMode.Cinematic);
        }
    }

    void SetCinematicCamera(bool state)
    {
        isCinematicCamActive = state;

        for (int i = 0; i < cameraModes.Length; i++)
        {
            cameraModes[i].enabled = !state;
        }

        flyCamera.enabled = state;
    }
}
