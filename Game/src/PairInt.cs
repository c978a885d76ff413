/// <summary>
/// Two node ids; equal pairs are one dictionary key, as CristaUtility.CheckCommLine2 needs.
/// </summary>
public struct PairInt
{
    public int First;
    public int Second;

    public PairInt(int first, int second)
    {
        First = first;
        Second = second;
    }
}
