/*
 * On component reset, gives the part default save data named after its GameObject.
 */
using UnityEngine;
using DorveBex.Kekos.CharacterEditorScene.Customization;

public class ClothPart : MonoBehaviour
{
    public SaveItemInfo itemData;

    private void Reset()
    {
        itemData = new SaveItemInfo(gameObject.name, 0, 0);
    }
}
