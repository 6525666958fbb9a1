/*
 * Lets the instance with state authority open a chat field with Return and send its text with the
 * next Return, then shows the message in a speech bubble on every peer through an RPC. Each bubble
 * hides itself three seconds after the latest message.
 */
using Fusion;
using System.Collections;
using TMPro;
using UnityEngine;

public class Player_Chat : NetworkBehaviour
{
    [SerializeField] private GameObject BubbleSpeechObject;

    [SerializeField] private TMP_Text BubbleSpeechText;

    private TMP_InputField chatInputField;
    private KeyCode chatKey = KeyCode.Return;
    private NetworkObject networkObject;

    private ChatPanel chatPanel;

    private Coroutine disableBubbleCR;

    private void Awake()
    {
        networkObject = GetComponent<NetworkObject>();
    }
    private void Start()
    {
        // Only the authoritative instance drives the shared chat panel; the others leave chatPanel
        // null, which makes Update return early.
        if (networkObject.HasStateAuthority == false)
        {
            return;
        }
        chatPanel = MonoSingleton<ChatPanel>.Instance;
        if (chatPanel == null)
        {
            return;
        }
        chatInputField = chatPanel.chatInputField;
        chatInputField.gameObject.SetActive(false);
    }

    void Update()
    {
        if (networkObject.HasStateAuthority == false || chatPanel == null)
        {
            return;
        }
        if (Input.GetKeyDown(chatKey))
        {
            // Return acts as a toggle: while the panel is active it sends, otherwise it opens and
            // focuses the input field.
            if (chatPanel.isActive())
            {
                SendChat();
            }
            else
            {
                ChatActive();
            }
        }
    }

    private void ChatActive()
    {
        chatInputField.gameObject.SetActive(true);
        chatInputField.ActivateInputField();
    }

    private void SendChat()
    {
        // Empty text sends nothing and fires no event; the field is only hidden.
        if (chatInputField.text != "")
        {
            RPC_SendChatMessage(chatInputField.text);
            chatInputField.text = "";
            chatInputField.DeactivateInputField();
            GameEvents.Fire_onChatTexted();
        }

        chatInputField.gameObject.SetActive(false);
    }

    [Rpc(RpcSources.InputAuthority, RpcTargets.All)]
    private void RPC_SendChatMessage(string message)
    {
        BubbleSpeechText.text = message;
        BubbleSpeechObject.SetActive(true);
        // A newer message cancels the pending hide and starts a fresh three-second timer, so it
        // stays visible for the full time instead of vanishing when the older timer ends.
        if (disableBubbleCR == null)
        {
            disableBubbleCR = StartCoroutine(DisableBubbleSpeech());
        }
        else
        {
            StopCoroutine(disableBubbleCR);
            disableBubbleCR = StartCoroutine(DisableBubbleSpeech());
        }
    }

    private IEnumerator DisableBubbleSpeech()
    {
        yield return new WaitForSeconds(3f);
        BubbleSpeechObject.SetActive(false);
    }

    public bool isFocus()
    {
        return chatPanel.isActive();
    }
}
