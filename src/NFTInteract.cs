/*
 * Opens the domain checker with this object's domain name and website URL when interacted with.
 */
using UnityEngine;

public class NFTInteract : Interactable
{
    [SerializeField] string NFT_INTERACTABLE_NAME = "NFT";
    [SerializeField] string domainName;
    [SerializeField] string websiteUrl;

    public override string GetInteractionName()
    {
        // No space is inserted, so the default name yields "CheckNFT".
        return "Check" + NFT_INTERACTABLE_NAME;
    }

    public override void OnInteract(Agent agent)
    {
        MonoSingleton<DomainChecker>.Instance.OpenDomainChecker(domainName, websiteUrl);
    }
}
