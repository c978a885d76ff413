using System.Collections.Generic;
using Toram.Common.Operations.Login;
using Toram.Common.Pets;
using Toram.Common.Player;
using UnityEngine;

/// <summary>
/// The player's data, on the player object: appearance, status and gold, the item bags with the
/// equipment, and the pets with the one in battle (CurrentPet). The login reply fills it and has the
/// player's SkinMerge build the model of the appearance.
/// </summary>
[RequireComponent(typeof(PlayerActionManager))]
public class PlayerDataManager : MonoBehaviour
{
    public ArchetypeProperties PlayerProperties { get; private set; }

    public PlayerStatus PlayerStatus { get; private set; }

    public ItemManager ItemManager { get; private set; }

    public PlayerActionManager PlayerActionManager { get; private set; }

    public List<PetData> PetList { get; private set; }

    public PetData CurrentPet { get; set; }

    /// <summary>Set while the pet screen is open.</summary>
    public bool isUIPetListOpen;

    /// <summary>Seconds until an item can be used again.</summary>
    public float ItemDelayTime { get; set; }

    void Awake()
    {
        PlayerProperties = new ArchetypeProperties();
        ItemManager = new ItemManager();
        PlayerStatus = new PlayerStatus(ItemManager);
        PlayerActionManager = GetComponent<PlayerActionManager>();
        PetList = new List<PetData>();
    }

    public static GameObject FindPlayer()
    {
        PlayerDataManager player = GetPlayerDataManager();
        return player == null ? null : player.gameObject;
    }

    /// <summary>The player's own data; other players' objects carry none.</summary>
    public static PlayerDataManager GetPlayerDataManager()
    {
        return FindObjectOfType<PlayerDataManager>();
    }

    public PetData GetPetDataByPetIndex(byte index)
    {
        return PetList.Find(pet => pet.Index == index);
    }

    /// <summary>Puts petData in the pet list, in place of the pet of the same index.</summary>
    public void SetPetItem(PetData petData)
    {
        int at = PetList.FindIndex(pet => pet.Index == petData.Index);
        if (at < 0)
            PetList.Add(petData);
        else
            PetList[at] = petData;
    }

    public void RemovePetItem(PetData petData)
    {
        PetList.Remove(petData);
    }

    public void ChangePetFlag(byte index, byte flag)
    {
        GetPetDataByPetIndex(index).Flag = flag;
    }

    /// <summary>Counts the status bonuses again; merge also builds the model again, for a change of the worn look.</summary>
    public void UpdateStatusEquip(bool merge)
    {
        PlayerStatus.UpdateBonus();
        if (merge)
            GetComponent<SkinMerge>().ModelMerge(PlayerProperties);
    }

    public void SetLoginData(LoginResponse data)
    {
        PlayerProperties = data.Properties;
        PlayerStatus.GameStatus.Gold = data.Gold;
        ItemManager.SetItems(data.BagCapacity, data.Items);
        PetList.Clear();
        PetList.AddRange(data.Pets);
        CurrentPet = PetList.Find(pet => (pet.Flag & 2) != 0);
        GetComponent<SkinMerge>().ModelMerge(PlayerProperties);
    }
}
