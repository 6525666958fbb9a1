/*
 * Lights a voice indicator on all clients while the local owner transmits. Only the
 * state-authority instance runs Update. Unless PlayerPrefs "Switch_PushToTalk" is "true", the
 * microphone is turned on once and left on; in push-to-talk mode, transmission follows the V key
 * (by default) each frame. Each write to IsTransmitting sends an RPC that toggles the highlight
 * image everywhere.
 */
using Fusion;
using Photon.Voice.Unity;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(NetworkObject))]
public class VoiceHighlighter : NetworkBehaviour
{
    [SerializeField] private Recorder recorder;
    [SerializeField] private Image _voiceHighlighter;

    [SerializeField] private KeyCode keyCode = KeyCode.V;

    private bool isTransmitting;
    private string _switch_PushToTalkActive = "true";

    public bool IsTransmitting
    {
        get
        {
            return isTransmitting;
        }
        set
        {
            isTransmitting = value;
            RPC_SetTransmitting(isTransmitting);
        }
    }

    private void Awake()
    {
    }

    private void Start()
    {
        // The scene Recorder found here replaces any inspector value.
        recorder = FindObjectOfType<Recorder>();
    }

    private void Update()
    {
        // Object is null until the network object is attached, so nothing runs before spawning.
        if (Object == null) return;

        if (!Object.HasStateAuthority)
        {
            return;
        }

        // A missing key reads as "", so the default is an always-open microphone.
        if (PlayerPrefs.GetString("Switch_PushToTalk") != _switch_PushToTalkActive)
        {
            if (recorder.TransmitEnabled)
            {
                // The early return sends the RPC only on the frame the microphone is first
                // enabled.
                return;
            }

            recorder.TransmitEnabled = true;
            IsTransmitting = true;
        }
        else
        {
            recorder.TransmitEnabled = Input.GetKey(keyCode);
            // In this mode the setter sends the RPC on every frame, whether or not the key state
            // changed.
            IsTransmitting = recorder.TransmitEnabled;
        }
    }

    [Rpc(RpcSources.StateAuthority, RpcTargets.All)]
    private void RPC_SetTransmitting(bool value)
    {
        _voiceHighlighter.enabled = value;
    }

}
