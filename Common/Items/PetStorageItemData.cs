using System.Collections.Generic;

namespace Toram.Common.Items
{
    /// <summary>
    /// One item in a pet's storage box: the same record as an item in the bags, its Location the slot
    /// in the box (20 to a bag); it is never worn.
    /// </summary>
    public class PetStorageItemData : BagItemData
    {
        public PetStorageItemData()
        {
        }

        public PetStorageItemData(Dictionary<object, object> parameters) : base(parameters)
        {
        }
    }
}
