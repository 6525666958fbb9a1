/*
 * An empty ScriptableObject type for part objects, with no members.
 */
using UnityEngine;

namespace DorveBex.Kekos.CharacterEditorScene.Customization
{
    public class PartObjectDatabase : ScriptableObject
    {
    }
}
