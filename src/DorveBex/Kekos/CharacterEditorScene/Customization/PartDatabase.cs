/*
 * An empty ScriptableObject type for part data, with no members.
 */
using UnityEngine;

namespace DorveBex.Kekos.CharacterEditorScene.Customization
{
    public class PartDatabase : ScriptableObject
    {
    }
}
