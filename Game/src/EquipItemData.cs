/// <summary>The equipment worn, by slot, as the bags mark it.</summary>
public class EquipItemData
{
    private readonly ItemManager itemManager;

    public EquipItemData(ItemManager itemManager)
    {
        this.itemManager = itemManager;
    }

    public ItemData Body { get { return itemManager.GetEquipData(ItemDBData.EquipType.Body); } }

    public ItemData Decoration { get { return itemManager.GetEquipData(ItemDBData.EquipType.Decoration); } }
}
