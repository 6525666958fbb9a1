/*
 * A single console message: Open sets the text and fades it in over 0.2 s; Close fades it out over
 * 0.7 s and then destroys the line.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;

public class ConsoleLine : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI mText;
    [SerializeField] private CanvasGroup mGroup;

    public void Open(string text)
    {
        mText.text = text;
        mGroup.alpha = 0f;
        mGroup.DOFade(1f, .2f);
    }

    public void Close()
    {
        mGroup.DOFade(0f, .7f).OnComplete(() =>
        {
            Destroy(gameObject);
        });
    }
}
