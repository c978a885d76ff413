namespace Toram.Common.Bonus
{
    /// <summary>
    /// A kind of bonus, numbered as the item property ids are (the property table's keys), so a
    /// property id casts to the bonus that scales it.
    /// </summary>
    public enum BonusType
    {
    }
}
