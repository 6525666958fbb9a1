namespace DorveBex.Kekos.CharacterEditorScene.Customization
{
    /// <summary>
    /// Item slots; None is for a key with an unknown prefix.
    /// </summary>
    public enum PartType
    {
        None,
        Torso,
        Legs,
        Feet,
        Hands,
        FullTorso,
        TorsoProp,
        Hair,
        Cap,
        Glasses,
        Eyes,
        SkinBase,
        SkinDetail,
        Eyebrows,
        FaceCharacteristics
    }
}
