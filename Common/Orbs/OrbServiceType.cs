namespace Toram.Common.Orbs
{
    /// <summary>The services the player buys with orbs; each has a price and a count it adds to.</summary>
    public enum OrbServiceType : byte
    {
        ItemSlot,
        FavoriteWarpPoint,
        ComboPoint,
        SpecialQuestTime,
    }
}
