namespace Toram.Common.Items
{
    /// <summary>An item's kind as the server numbers it (the master table's type); the ones up to Material are not equipment.</summary>
    public enum ItemType : byte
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
}
