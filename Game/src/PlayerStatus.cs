using System.Collections.Generic;
using Toram.Common.Bonus;

/// <summary>The player's status: gold, the equipment worn and the bonuses pets lend it.</summary>
public class PlayerStatus
{
    private readonly ItemManager itemManager;

    public GameStatus GameStatus { get; private set; }

    public EquipItemData EquipItemData { get; private set; }

    /// <summary>The bonus lines the pets lend, by slot (0: the pet in battle).</summary>
    public Dictionary<int, List<BonusParameter>> PetBonus { get; private set; }

    /// <summary>What the bonuses add to each status parameter, as UpdateBonus last summed them.</summary>
    public Dictionary<int, int> BonusParameters { get; private set; }

    public PlayerStatus(ItemManager itemManager)
    {
        this.itemManager = itemManager;
        GameStatus = new GameStatus();
        EquipItemData = new EquipItemData(itemManager);
        PetBonus = new Dictionary<int, List<BonusParameter>>();
        BonusParameters = new Dictionary<int, int>();
    }

    public ItemData GetEquip(ItemDBData.EquipType type)
    {
        return itemManager.GetEquipData(type);
    }

    public void UpdateBonus()
    {
        BonusParameters.Clear();
        foreach (List<BonusParameter> lines in PetBonus.Values)
        {
            foreach (BonusParameter line in lines)
            {
                int value;
                BonusParameters.TryGetValue(line.Key, out value);
                BonusParameters[line.Key] = value + line.Value;
            }
        }
    }
}
