namespace Toram.Common
{
    /// <summary>The sub-codes of OperationCode.ItemOperation; the orb services go out under it too.</summary>
    public enum ItemOperationCode : byte
    {
        GetOrbNum = 1,
        ServicePrice,
        ServiceBuyComboPoint,
        ServiceBuySpecialQuestTime,
        ServiceBuyItemBagSlot,
        ServiceBuyFavoriteWarpPoint,
        ItemBagSort,
        DiscardItem,
        EquipItem,
    }
}
