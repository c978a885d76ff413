/// <summary>The player's status: gold and the equipment worn.</summary>
public class PlayerStatus
{
    private readonly ItemManager itemManager;

    public GameStatus GameStatus { get; private set; }

    public EquipItemData EquipItemData { get; private set; }

    public PlayerStatus(ItemManager itemManager)
    {
        this.itemManager = itemManager;
        GameStatus = new GameStatus();
        EquipItemData = new EquipItemData(itemManager);
    }

    public ItemData GetEquip(ItemDBData.EquipType type)
    {
        return itemManager.GetEquipData(type);
    }
}
