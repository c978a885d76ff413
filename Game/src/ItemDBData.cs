using System;
using System.Collections.Generic;

/// <summary>One row of the item master table: the item's type, model, stack limit, flags and property slots.</summary>
public class ItemDBData
{
    /// <summary>Item kinds; the ones up to Material are not equipment.</summary>
    public enum ItemType
    {
        Material,
        OneHandSword,
        TwoHandSword,
        Bow,
        Bowgun,
        Rod,
        Magictool,
        Knuckle,
        Shield,
        ShortSword,
        Arrow,
        Armors,
        AddEquip,
        SpecialEquip,
        MagicCristaNormal,
        OrbMagicCrista,
        AvatarOption,
    }

    /// <summary>The equipment slots, 1 to 10.</summary>
    public enum EquipType
    {
        None,
        Weapon,
        SubWeapon,
        Body,
        Option,
        Special,
        Decoration,
        AvatarTop,
        AvatarBottom,
        AvatarOption,
        AvatarDecoration,
    }

    public int Id { get; private set; }
    public ItemType Type { get; private set; }
    public int Model { get; private set; }
    public int Stack { get; private set; }
    public int Flag { get; private set; }

    /// <summary>The ten property slots: CapIdN is a property id (0 for an empty slot), CapValN its value.</summary>
    private readonly short[] capId = new short[10];
    private readonly short[] capVal = new short[10];
    public short CapId1 { get { return capId[0]; } }
    public short CapVal1 { get { return capVal[0]; } }
    public short CapId2 { get { return capId[1]; } }
    public short CapVal2 { get { return capVal[1]; } }
    public short CapId3 { get { return capId[2]; } }
    public short CapVal3 { get { return capVal[2]; } }
    public short CapId4 { get { return capId[3]; } }
    public short CapVal4 { get { return capVal[3]; } }
    public short CapId5 { get { return capId[4]; } }
    public short CapVal5 { get { return capVal[4]; } }
    public short CapId6 { get { return capId[5]; } }
    public short CapVal6 { get { return capVal[5]; } }
    public short CapId7 { get { return capId[6]; } }
    public short CapVal7 { get { return capVal[6]; } }
    public short CapId8 { get { return capId[7]; } }
    public short CapVal8 { get { return capVal[7]; } }
    public short CapId9 { get { return capId[8]; } }
    public short CapVal9 { get { return capVal[8]; } }
    public short CapId10 { get { return capId[9]; } }
    public short CapVal10 { get { return capVal[9]; } }

    /// <summary>Reads a table row, cells by column name.</summary>
    public ItemDBData(Dictionary<string, string> row)
    {
        Id = int.Parse(row["id"]);
        Type = (ItemType)Enum.Parse(typeof(ItemType), row["type"]);
        Model = int.Parse(row["model"]);
        Stack = int.Parse(row["stack"]);
        Flag = int.Parse(row["flag"]);
        // The caps cell lists the filled slots in order, "id:value" apart by spaces.
        string[] caps = row["caps"].Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        for (int i = 0; i < caps.Length; i++)
        {
            string[] cap = caps[i].Split(':');
            capId[i] = short.Parse(cap[0]);
            capVal[i] = short.Parse(cap[1]);
        }
    }
}
