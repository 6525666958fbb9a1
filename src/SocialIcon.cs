/*
 * A clickable social link labelled "Go to" plus the social type. Only player agents open the
 * domain checker with that type and URL.
 */
using UnityEngine;

public class SocialIcon : Interactable
{
	[SerializeField] private string _url;
	[SerializeField] private SocialType _socialType;

	private Transform _transform;

    public override string GetInteractionName()
    {
		return "Go to " + _socialType.ToString();
    }

    public override void OnInteract(Agent agent)
	{
		if (agent.isPlayer)
		{
			DomainChecker.Instance.OpenDomainChecker(_socialType.ToString(), _url);
		}

	}
}
