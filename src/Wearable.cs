/*
 * An interactable that dresses the agent in the clothes shown on this object when used, then
 * raises the dress-used event.
 */
using DorveBex.Kekos.CharacterEditorScene.Customization;
using UnityEngine;

public class Wearable : Interactable
{
    [SerializeField]
    Transform MeshesT;

    UpdateCustomizationModel data;

    void Start()
    {
        data = new UpdateCustomizationModel();

        // Only active children count. The prefix GetUntilOrEmpty takes from each item key picks
        // the part type the item is stored under.
        for (int i = 0; i < MeshesT.childCount; i++)
        {
            if (MeshesT.GetChild(i).gameObject.activeSelf)
            {
                ClothPart cloth = MeshesT.GetChild(i).GetComponent<ClothPart>();
                string prefix = cloth.itemData.itemKey.GetUntilOrEmpty("_");
                data.Add(PartPrefix.GetPartType(prefix), cloth.itemData);
            }
        }
    }
    public override string GetInteractionName()
    {
        return "Wear";
    }
    public override void OnInteract(Agent agent)
    {
        agent.UpdateClothing(data);
        GameEvents.Fire_onDressUsed();
    }
    [ContextMenu("Print Data")]
    public void PrintData()
    {
        Dbg.Print(data.partSelected);
    }
}
