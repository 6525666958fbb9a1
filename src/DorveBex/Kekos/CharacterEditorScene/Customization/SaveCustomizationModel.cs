using System;
using System.Collections.Generic;
using UnityEngine;

namespace DorveBex.Kekos.CharacterEditorScene.Customization
{
    /// <summary>
    /// The saved look: one item a slot, each never null (an empty key means nothing worn), plus the
    /// face characteristics.
    /// </summary>
    [Serializable]
    public class SaveCustomizationModel
    {
        public SaveItemInfo torsoSelected = new SaveItemInfo("", 0, 0);
        public SaveItemInfo legsSelected = new SaveItemInfo("", 0, 0);
        public SaveItemInfo feetSelected = new SaveItemInfo("", 0, 0);
        public SaveItemInfo handsSelected = new SaveItemInfo("", 0, 0);
        public SaveItemInfo fullTorsoSelected = new SaveItemInfo("", 0, 0);
        public SaveItemInfo torsoPropSelected = new SaveItemInfo("", 0, 0);
        public SaveItemInfo hairSelected = new SaveItemInfo("", 0, 0);
        public SaveItemInfo capSelected = new SaveItemInfo("", 0, 0);
        public SaveItemInfo glassesSelected = new SaveItemInfo("", 0, 0);
        public SaveItemInfo eyesSelected = new SaveItemInfo("", 0, 0);
        public SaveItemInfo skinBaseSelected = new SaveItemInfo("", 0, 0);
        public SaveItemInfo skinDetailSelected = new SaveItemInfo("", 0, 0);
        public SaveItemInfo eyebrowsSelected = new SaveItemInfo("", 0, 0);
        public List<SaveItemInfo> faceCharacteristicsSelected = new List<SaveItemInfo>();

        /// <summary>
        /// JSON with every '|' escaped, as AgentData splits on it; null gives "".
        /// </summary>
        public static string Serialize(SaveCustomizationModel model)
        {
            return model == null ? "" : JsonUtility.ToJson(model).Replace("|", "\\u007c");
        }

        /// <summary>
        /// "" (or null) gives null.
        /// </summary>
        public static SaveCustomizationModel Deserialize(string json)
        {
            return string.IsNullOrEmpty(json) ? null : JsonUtility.FromJson<SaveCustomizationModel>(json);
        }
    }
}
