/*
 * A single gesture button. On Awake it finds the panel, shows the asset's sprite and sends the
 * asset's parameter name to the panel on click. Pointer enter grows the button by 20% over half a
 * second and shows the description; pointer exit shrinks it back and clears the text.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public partial class AnimationPart : MonoBehaviour,IPointerEnterHandler, IPointerExitHandler
{
    private AnimationPanel animationPanel;
    private Button button;
    private Vector3 cacheScale;

    [SerializeField] private Image image;
    [SerializeField,Header("Data")] private AnimationPanelSCO animationData;


    private void Awake()
    {
        animationPanel = FindObjectOfType<AnimationPanel>();
        button = GetComponent<Button>();
        // Both tweens target this Awake scale, so repeated hovers never compound: a scale of 1
        // goes to 1.2 and back to 1.
        cacheScale = transform.localScale;

        // Without data the component disables itself before any listener is added or sprite is
        // set.
        if (animationData == null)
        {
            this.enabled = false;
            return;
        }
        button.onClick.AddListener(OnClick);

        image.sprite = animationData.GetSprite();
    }

    private void OnClick()
    {
        animationPanel.SelectedAnimation(animationData.parameterName);
    }


    public void OnPointerEnter(PointerEventData eventData)
    {
        animationPanel.HoverAnimation(animationData.animationID);
        transform.DOScale(cacheScale * 1.2f, 0.5f);
        animationPanel.PrintText(animationData.GetAnimationDescription());
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        transform.DOScale(cacheScale, 0.5f);
        animationPanel.PrintText("");
    }
}
