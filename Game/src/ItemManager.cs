using System.Collections.Generic;
using Toram.Common.Items;

/// <summary>
/// The player's item bags: BagCapacity slots in bags of BagSize, each item at its slot
/// (Location), the worn ones marked with their equipment slot; and the flags of item requests
/// waiting for their replies.
/// </summary>
public class ItemManager
{
    public const int BagSize = 20;

    public enum ItemConnectFlag
    {
        Non,
        ItemLocationSwap,
        ItemBagSort,
        DiscardItem,
        ItemChangeFlag,
    }

    private readonly List<ItemData> items = new List<ItemData>();
    private readonly HashSet<ItemConnectFlag> connectFlags = new HashSet<ItemConnectFlag>();

    public int BagCapacity { get; set; }

    /// <summary>The slots the player can use: the capacity bought.</summary>
    public int UseBagItemSlotNum { get { return BagCapacity; } }

    public int BagCount { get { return (BagCapacity + BagSize - 1) / BagSize; } }

    /// <summary>Free slots.</summary>
    public int BagRestCount { get { return BagCapacity - items.Count; } }

    public List<ItemData> BagItemList { get { return items; } }

    public void SetItems(int capacity, BagItemData[] records)
    {
        BagCapacity = capacity;
        items.Clear();
        foreach (BagItemData record in records)
            items.Add(new ItemData(record));
    }

    public List<ItemData> GetBagItemList(int bag)
    {
        return items.FindAll(item => item.Location / BagSize == bag);
    }

    public int GetBagItemCount(int bag)
    {
        return GetBagItemList(bag).Count;
    }

    public ItemData GetItemDataFromUuid(int uuid)
    {
        return items.Find(item => item.Uuid == uuid);
    }

    public bool CheckEquipItem(int uuid)
    {
        return GetItemEquippedType(uuid) != ItemDBData.EquipType.None;
    }

    public ItemDBData.EquipType GetItemEquippedType(int uuid)
    {
        ItemData item = GetItemDataFromUuid(uuid);
        return item == null ? ItemDBData.EquipType.None : item.EquipType;
    }

    public ItemData GetEquipData(ItemDBData.EquipType type)
    {
        return type == ItemDBData.EquipType.None ? null : items.Find(item => item.EquipType == type);
    }

    /// <summary>A new list of the items of those types.</summary>
    public List<ItemData> GetItemTypeList(ItemDBData.ItemType[] types)
    {
        return items.FindAll(item => System.Array.IndexOf(types, (ItemDBData.ItemType)item.Type) >= 0);
    }

    public bool CheckConnectFlag(ItemConnectFlag flag)
    {
        return connectFlags.Contains(flag);
    }

    /// <summary>Raises the flag for a request going out; its reply drops it.</summary>
    public void SetConnectFlag(ItemConnectFlag flag)
    {
        connectFlags.Add(flag);
    }

    public void ClearConnectFlag(ItemConnectFlag flag)
    {
        connectFlags.Remove(flag);
    }
}
