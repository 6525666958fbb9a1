/*
 * An empty ScriptableObject type for eyes data, with no members.
 */
using UnityEngine;

namespace DorveBex.Kekos.CharacterEditorScene.Customization
{
    public class EyesDatabase : ScriptableObject
    {
    }
}
