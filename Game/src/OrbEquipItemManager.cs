using System.Collections.Generic;
using Toram.Common.Items;

/// <summary>The equipment the player holds from orb purchases, apart from the bags.</summary>
public class OrbEquipItemManager
{
    private readonly List<ItemData> items = new List<ItemData>();

    public void SetItems(BagItemData[] records)
    {
        items.Clear();
        foreach (BagItemData record in records)
            items.Add(new ItemData(record));
    }

    /// <summary>A new list of the items of those types.</summary>
    public List<ItemData> GetItemTypeList(ItemDBData.ItemType[] types)
    {
        return items.FindAll(item => System.Array.IndexOf(types, (ItemDBData.ItemType)item.Type) >= 0);
    }
}
