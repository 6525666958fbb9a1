using System.Collections.Generic;
using DorveBex.Kekos.CharacterEditorScene.Customization;
using UnityEngine;

/// <summary>
/// Shows the worn items among the ClothPart objects under this object.
/// </summary>
public class AgentAppearance : MonoBehaviour
{
    public SaveCustomizationModel data { get; private set; } = new SaveCustomizationModel();

    /// <summary>
    /// Keeps the model, shows the parts whose item is worn and hides the other parts of those
    /// slots; parts of slots with nothing worn are left as they are.
    /// </summary>
    public void Init(SaveCustomizationModel model)
    {
        data = model;
        var worn = new List<SaveItemInfo>
        {
            model.torsoSelected, model.legsSelected, model.feetSelected, model.handsSelected,
            model.fullTorsoSelected, model.torsoPropSelected, model.hairSelected, model.capSelected,
            model.glassesSelected, model.eyesSelected, model.skinBaseSelected, model.skinDetailSelected,
            model.eyebrowsSelected
        };
        worn.AddRange(model.faceCharacteristicsSelected);

        var wornKeys = new HashSet<string>();
        var wornSlots = new HashSet<PartType>();
        foreach (var item in worn)
        {
            if (!string.IsNullOrEmpty(item.itemKey))
            {
                wornKeys.Add(item.itemKey);
                wornSlots.Add(SlotOf(item.itemKey));
            }
        }

        foreach (var part in GetComponentsInChildren<ClothPart>(true))
        {
            string key = part.itemData.itemKey;
            if (wornKeys.Contains(key))
            {
                part.gameObject.SetActive(true);
            }
            else if (wornSlots.Contains(SlotOf(key)))
            {
                part.gameObject.SetActive(false);
            }
        }
    }

    private static PartType SlotOf(string itemKey)
    {
        return PartPrefix.GetPartType(itemKey.GetUntilOrEmpty("_"));
    }
}
