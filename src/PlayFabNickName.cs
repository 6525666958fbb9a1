/*
 * Sends the input field's text to PlayFab as the display name. On success it sets isOk, saves the
 * name through SaveNameInput and raises saveNameSuccessEvent; on failure it raises
 * saveNameFailEvent.
 */
using PlayFab;
using PlayFab.ClientModels;
using TMPro;
using UnityEngine;

public class PlayFabNickName : MonoBehaviour
{
    TMP_InputField _InputField;

    SaveNameInput saveNameInput;

    private void Awake()
    {
        saveNameInput = GetComponent<SaveNameInput>();
        _InputField = GetComponent<TMP_InputField>();
    }
    /// <summary>
    /// Becomes true after any update succeeds, and a later failure does not reset it.
    /// </summary>
    public bool isOk { get; private set; } = false;
    public void OnClickSetNickName()
    {
        PlayFabClientAPI.UpdateUserTitleDisplayName(new UpdateUserTitleDisplayNameRequest()
        {
            DisplayName = _InputField.text,
        }, (result) =>
        {
            isOk = true;
            saveNameInput.SaveName(_InputField.text);
            saveNameSuccessEvent();
            Debug.Log("Success");
        },
        (error) =>
        {
            saveNameFailEvent();
            Debug.Log("error");
        }
        );
    }

    public static event System.Action saveNameSuccessEvent;
    public static event System.Action saveNameFailEvent;
}
