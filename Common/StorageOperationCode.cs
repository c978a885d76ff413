namespace Toram.Common
{
    /// <summary>The sub-codes of OperationCode.StorageOperation: the pets' storage boxes.</summary>
    public enum StorageOperationCode : byte
    {
        List = 1,
        GetItem,
        Put,
        Take,
        Sort,
        ItemFlagChange,
        Discard,
    }
}
