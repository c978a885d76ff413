using System;
using System.Collections.Generic;

/// <summary>One row of the item master table: the item's type, model, stack limit and flags.</summary>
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

    /// <summary>Reads a table row, cells by column name.</summary>
    public ItemDBData(Dictionary<string, string> row)
    {
        Id = int.Parse(row["id"]);
        Type = (ItemType)Enum.Parse(typeof(ItemType), row["type"]);
        Model = int.Parse(row["model"]);
        Stack = int.Parse(row["stack"]);
        Flag = int.Parse(row["flag"]);
    }
}
