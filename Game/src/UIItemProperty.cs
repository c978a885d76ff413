using UnityEngine;

/// <summary>
/// The property text of an item detail panel: each ...Propertys call writes the text (made by
/// ItemProperty) into its label and returns the label's height, the height the text needs to
/// scroll.
/// </summary>
public class UIItemProperty : MonoBehaviour
{
    [SerializeField]
    private UILabel propertyLabel;

    private readonly ItemProperty itemProperty = new ItemProperty();

    public static string AddCapProperty(short id, short val, ItemPropertyTextManager itemPropertyTextManager, SystemTextManager systemManager)
    {
        return ItemProperty.AddCapProperty(id, val, itemPropertyTextManager, systemManager);
    }

    public int setPetInfo(string text)
    {
        return ShowText(text);
    }

    /// <summary>The master item's properties, the resonance levels up to level lit.</summary>
    public int CristaDBPropertys(int itemId, int level)
    {
        return ShowText(itemProperty.ItemDBPropertyString(itemId, level));
    }

    public int CristaPropertys(ItemData itemData)
    {
        return CristaDBPropertys(itemData.Id, 0);
    }

    public int WeaponPropertys(ItemData itemData)
    {
        return CristaDBPropertys(itemData.Id, 0);
    }

    public int AvatarEquipPropertys(ItemData itemData)
    {
        return CristaDBPropertys(itemData.Id, 0);
    }

    /// <summary>The lock notices, the description and the properties.</summary>
    public int ItemPropertys(ItemData itemData)
    {
        return ShowText(itemProperty.GetMagicProperty(itemData.Id));
    }

    private int ShowText(string text)
    {
        propertyLabel.text = text;
        return propertyLabel.height;
    }
}
