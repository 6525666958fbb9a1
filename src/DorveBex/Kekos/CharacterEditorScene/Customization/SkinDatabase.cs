using UnityEngine;

namespace DorveBex.Kekos.CharacterEditorScene.Customization
{
    public class SkinDatabase : ScriptableObject
    {
    }
}
