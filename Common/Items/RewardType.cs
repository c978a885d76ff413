namespace Toram.Common.Items
{
    /// <summary>
    /// The kind of a reward (RewardData.Type): 0 gold, 1 item, 2 exp as the other reward lists number
    /// them; the second names are the ones the other recycle dialog (UIPetDelManager) reads.
    /// </summary>
    public enum RewardType : byte
    {
        MONEY = 0,
        ITEM = 1,
        EXP = 2,
        EQUIP_ITEM = 3,
        MATERIAL = 4,
        TypeSPN = MONEY,
        TypeMovePoint = ITEM,
        TypeEXP = EXP,
        TypePoint = EQUIP_ITEM,
        TypeMetia = MATERIAL,
    }
}
