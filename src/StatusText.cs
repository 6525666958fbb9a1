/*
 * A singleton status popup. It shows a sprite and a message, then hides the popup and clears the
 * text after two seconds through Delayer.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class StatusText : MonoSingleton<StatusText>
{
    [SerializeField] private GameObject nickNameStatus;
    [SerializeField] private TMP_Text nickNameStatusText;

    [SerializeField] private Sprite[] statusSprites;

    [SerializeField] private Image image;

    public void StatusTextSet(string text, StatusType type)
    {
        // The StatusType value is used as an array index, so the sprite order must match the enum
        // order.
        image.sprite = statusSprites[(int)type];

        nickNameStatus.SetActive(true);
        nickNameStatusText.text = text;

        Delayer.Delay(2f, () =>
        {
            nickNameStatus.SetActive(false);
            nickNameStatusText.text = "";
        });
    }
}
