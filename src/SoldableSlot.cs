/*
 * An interactable plot that shows a sold marker when marked sold; when the player interacts, it
 * fires the buy event and opens the domain popup.
 */
using UnityEngine;
using Fusion;
using DG.Tweening;

public class SoldableSlot : Interactable
{
    [SerializeField] GameObject soldObject;
    [SerializeField] bool isSold;

    public void SetSold(bool isSold)
    {
        this.isSold = isSold;
        soldObject.SetActive(isSold);
    }

    public override string GetInteractionName()
    {
        return "Buy this area";
    }

    public override void OnInteract(Agent agent)
    {
        if(agent.isPlayer)
        {
            GameEvents.Fire_onBuyMetalandUsed();
            DomainChecker.Instance.OpenDomainChecker("vendor.example", "http://mint.vendor.example");
        }
    }

    protected override void OnValidate()
    {
        base.OnValidate();
        // OnValidate runs in the editor, so toggling isSold in the Inspector updates the marker
        // outside play mode.
        soldObject.SetActive(isSold);
    }
}
