/// <summary>The player's game status values.</summary>
public class GameStatus
{
    public int Gold { get; set; }
}
