namespace Toram.Common
{
    /// <summary>The sub-codes of OperationCode.RankingOperation: which board is asked for.</summary>
    public enum RankingOperationCode : byte
    {
        Personal = 0,
        Guild = 1,
    }
}
