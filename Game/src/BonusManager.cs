using Toram.Common.Bonus;

/// <summary>
/// The bonus events that scale item properties. The server starts none in this game, so each
/// property counts once.
/// </summary>
public static class BonusManager
{
    public static int GetBonusTime(BonusType type)
    {
        return 1;
    }
}
