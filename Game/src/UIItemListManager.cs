using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The item list of the equipment screens: a button per listed item, in list order, and the enter
/// button that confirms the chosen one.
/// </summary>
public class UIItemListManager : MonoBehaviour
{
    [SerializeField]
    private List<GameObject> buttonLists = new List<GameObject>();

    public GameObject enterBtn;

    public List<GameObject> getbuttonLists()
    {
        return buttonLists;
    }

    /// <summary>True for the avatar's equipment (its look, not its power).</summary>
    public static bool CheckAvatarEquipItem(ItemDBData.ItemType type)
    {
        return type == ItemDBData.ItemType.AvatarOption;
    }

    public static bool CheckCristaItem(ItemDBData.ItemType type)
    {
        return type == ItemDBData.ItemType.MagicCristaNormal || type == ItemDBData.ItemType.OrbMagicCrista;
    }
}
