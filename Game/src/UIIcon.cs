using Toram.Common.Items;
using UnityEngine;

/// <summary>
/// An icon: its BaseIcon sprite, named after what it shows (an item by id, a pet by id, equipment
/// by its kind, or any sprite by name).
/// </summary>
public class UIIcon : MonoBehaviour
{
    [SerializeField]
    private UISprite baseIcon;

    public bool IconEnabled
    {
        set { baseIcon.enabled = value; }
    }

    public void ItemIcon(int itemId)
    {
        SetIcon("item_" + itemId);
    }

    public void PetIcon(int petId)
    {
        SetIcon("pet_" + petId);
    }

    /// <summary>Equipment shows its kind's icon, whatever its ability.</summary>
    public void EquipIcon(ItemType type, short ability)
    {
        SetIcon("equip_" + type);
    }

    public void SetIcon(string spriteName)
    {
        baseIcon.spriteName = spriteName;
    }
}
