namespace Toram.Common
{
    /// <summary>The operations the client sends to the server; each carries a sub-code byte.</summary>
    public enum OperationCode : byte
    {
        Login = 1,
        ItemOperation,
        PetOperation,
        StorageOperation,
        RankingOperation,
    }
}
