/*
 * A portal that any interacting agent can use: it shows its configurable label, opens the loading
 * panel and asks SceneChanger for the target scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class PortalSceneChanger : Interactable
{
    [SerializeField] private string interactionName = "Interact";
    [SerializeField] private SceneIndex sceneIndex;
    [SerializeField] private GameObject loadingPanel;

    public override string GetInteractionName()
    {
        return interactionName;
    }

    public override void OnInteract(Agent agent)
    {
        loadingPanel.SetActive(true);
        SceneChanger.Instance.ChangeScene((int)sceneIndex);
    }
}
