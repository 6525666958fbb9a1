/*
 * A singleton that finds the chat input field among its children on Awake and reports whether that
 * field is active in the hierarchy.
 */
using UnityEngine;
using TMPro;

public class ChatPanel : MonoSingleton<ChatPanel>
{
    public TMP_InputField chatInputField { get; private set; }

    private void Awake()
    {
        chatInputField = GetComponentInChildren<TMP_InputField>();
    }
    public bool isActive()
    {
        return chatInputField.gameObject.activeInHierarchy;
    }
}
