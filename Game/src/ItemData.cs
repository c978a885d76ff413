using Toram.Common.Items;
using UnityEngine;

/// <summary>One item the player holds: the server's record of it, with the type and model of its master row.</summary>
public class ItemData
{
    public int Uuid { get; private set; }
    public int Id { get; private set; }
    public byte Type { get; private set; }
    public int Model { get; private set; }
    public int Location { get; private set; }
    public int Count { get; private set; }
    public byte Refine { get; private set; }
    public short Ability { get; private set; }
    public int Slot1 { get; private set; }
    public byte Color1 { get; private set; }
    public byte Color2 { get; private set; }
    public byte Color3 { get; private set; }
    public byte UserFlag { get; private set; }
    public ItemDBData.EquipType EquipType { get; private set; }
    /// <summary>The master row's flag bit 2: the item can never be deleted.</summary>
    public bool IsIndefeasible { get; private set; }

    public bool IsEquip { get { return EquipType != ItemDBData.EquipType.None; } }

    /// <summary>The refine level as the item's name shows it after "+".</summary>
    public string RefineToString()
    {
        return Refine.ToString();
    }

    public ItemData(BagItemData data)
    {
        Uuid = data.Uuid;
        Id = data.Id;
        Location = data.Location;
        Count = data.Count;
        Refine = data.Refine;
        Ability = data.Ability;
        Slot1 = data.Slot1;
        Color1 = data.Color1;
        Color2 = data.Color2;
        Color3 = data.Color3;
        UserFlag = data.UserFlag;
        EquipType = (ItemDBData.EquipType)data.Equip;
        ItemDBData master = Singleton<MasterItemDataManager>.Instance.GetMasterItemData(Id);
        if (master == null)
        {
            Debug.LogWarning("No master row for item " + Id);
            return;
        }
        Type = (byte)master.Type;
        Model = master.Model;
        IsIndefeasible = (master.Flag & 2) != 0;
    }

    /// <summary>The user's lock (UserFlag bit 1): a locked item is not deleted.</summary>
    public bool IsLock { get { return (UserFlag & 1) != 0; } }

    public void SetItemLock(bool isLock)
    {
        UserFlag = (byte)(isLock ? UserFlag | 1 : UserFlag & ~1);
    }
}
