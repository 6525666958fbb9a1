/*
 * Maps the four-letter prefix of an item key to its PartType slot. AgentAppearance passes the text
 * before the first underscore, so "HAIR_02_Long" gives "HAIR" and Hair.
 */
namespace DorveBex.Kekos.CharacterEditorScene.Customization
{
    /// <summary>
    /// Item keys read PREFIX_NN_Name, e.g. "FACC_01_NoseShape"; the four-letter prefix names the slot.
    /// </summary>
    public static class PartPrefix
    {
        public static PartType GetPartType(string prefix)
        {
            switch (prefix)
            {
                case "TORS": return PartType.Torso;
                case "LEGS": return PartType.Legs;
                case "FEET": return PartType.Feet;
                case "HAND": return PartType.Hands;
                case "FTRS": return PartType.FullTorso;
                case "TPRP": return PartType.TorsoProp;
                case "HAIR": return PartType.Hair;
                case "CAPS": return PartType.Cap;
                case "GLAS": return PartType.Glasses;
                case "EYES": return PartType.Eyes;
                case "SKNB": return PartType.SkinBase;
                case "SKND": return PartType.SkinDetail;
                case "EYBR": return PartType.Eyebrows;
                case "FACC": return PartType.FaceCharacteristics;
                // Any other text gives None, and so does a key without an underscore. Matching is
                // exact and case-sensitive, so "tors" gives None.
                default: return PartType.None;
            }
        }
    }
}
