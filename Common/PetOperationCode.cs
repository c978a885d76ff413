/*
 * Numbers the sub-codes from 1, so Battle is 2, Retreat 3, UnsetNew 4 and Remove 5.
 */
namespace Toram.Common
{
    /// <summary>The sub-codes of OperationCode.PetOperation.</summary>
    public enum PetOperationCode : byte
    {
        GetList = 1,
        Battle,
        Retreat,
        UnsetNew,
        Remove,
    }
}
