/// <summary>Whether the player is in a battle.</summary>
public class BattleManager
{
    public bool IsBattleActive { get; set; }
}
