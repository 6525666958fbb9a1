using System.Collections.Generic;

namespace DorveBex.Kekos.CharacterEditorScene.Customization
{
    /// <summary>
    /// A change of look: the items to put on, one a slot.
    /// </summary>
    public class UpdateCustomizationModel
    {
        public Dictionary<PartType, SaveItemInfo> partSelected = new Dictionary<PartType, SaveItemInfo>();

        /// <summary>
        /// A later item of the same slot replaces the earlier one.
        /// </summary>
        public void Add(PartType type, SaveItemInfo item)
        {
            partSelected[type] = item;
        }

        /// <summary>
        /// A copy of current with the updated slots replaced; a face characteristic replaces the one
        /// with the same key. current itself is left as it was.
        /// </summary>
        public static SaveCustomizationModel UpdateSaveCustomizationModel(SaveCustomizationModel current, UpdateCustomizationModel update)
        {
            var model = SaveCustomizationModel.Deserialize(SaveCustomizationModel.Serialize(current));
            foreach (var pair in update.partSelected)
            {
                var item = pair.Value;
                switch (pair.Key)
                {
                    case PartType.Torso: model.torsoSelected = item; break;
                    case PartType.Legs: model.legsSelected = item; break;
                    case PartType.Feet: model.feetSelected = item; break;
                    case PartType.Hands: model.handsSelected = item; break;
                    case PartType.FullTorso: model.fullTorsoSelected = item; break;
                    case PartType.TorsoProp: model.torsoPropSelected = item; break;
                    case PartType.Hair: model.hairSelected = item; break;
                    case PartType.Cap: model.capSelected = item; break;
                    case PartType.Glasses: model.glassesSelected = item; break;
                    case PartType.Eyes: model.eyesSelected = item; break;
                    case PartType.SkinBase: model.skinBaseSelected = item; break;
                    case PartType.SkinDetail: model.skinDetailSelected = item; break;
                    case PartType.Eyebrows: model.eyebrowsSelected = item; break;
                    case PartType.FaceCharacteristics:
                        model.faceCharacteristicsSelected.RemoveAll(f => f.itemKey == item.itemKey);
                        model.faceCharacteristicsSelected.Add(item);
                        break;
                }
            }
            return model;
        }
    }
}
