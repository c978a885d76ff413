using System.Collections.Generic;
using Toram.Common;
using Toram.Common.Operations.Login;
using Toram.Common.Operations.Main.Item;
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

    /// <summary>The pet at that place in the pet list.</summary>
    public PetData GetPetDataByIndex(int index)
    {
        return PetList[index];
    }

    /// <summary>The place of CurrentPet in the pet list, -1 when there is none.</summary>
    public int GetCurrentPetIndex()
    {
        return CurrentPet == null ? -1 : PetList.FindIndex(pet => pet.Index == CurrentPet.Index);
    }

    public int GetPetCount()
    {
        return PetList.Count;
    }

    /// <summary>Sorts the bags whose bits are set, by item id; false while a sort is still out.</summary>
    public bool ItemBagSort(byte bagBits)
    {
        if (ItemManager.CheckConnectFlag(ItemManager.ItemConnectFlag.ItemBagSort))
            return false;
        ItemManager.SetConnectFlag(ItemManager.ItemConnectFlag.ItemBagSort);
        Send(OperationCode.ItemOperation, (byte)ItemOperationCode.ItemBagSort, new Dictionary<byte, object> { { 0, bagBits } });
        return true;
    }

    public bool DiscardItem(int uuid)
    {
        return DiscardItems(new List<int> { uuid });
    }

    /// <summary>Deletes the items from the bags; false when one of them is not there.</summary>
    public bool DiscardItems(List<int> uuids)
    {
        if (uuids.Exists(uuid => ItemManager.GetItemDataFromUuid(uuid) == null))
            return false;
        ItemManager.SetConnectFlag(ItemManager.ItemConnectFlag.DiscardItem);
        Send(OperationCode.ItemOperation, (byte)ItemOperationCode.DiscardItem, new Dictionary<byte, object> { { 0, uuids.ToArray() } });
        return true;
    }

    public bool DiscardPetStorageItem(byte petIndex, StorageManager.StorageBoxData box, int uuid)
    {
        return DiscardPetStorageItems(petIndex, box, new List<int> { uuid });
    }

    /// <summary>Deletes the items from the pet's box; false when the box does not hold one of them.</summary>
    public bool DiscardPetStorageItems(byte petIndex, StorageManager.StorageBoxData box, List<int> uuids)
    {
        if (box == null || uuids.Exists(uuid => box.GetItemDataFromUuid(uuid) == null))
            return false;
        ItemManager.SetConnectFlag(ItemManager.ItemConnectFlag.DiscardItem);
        Send(OperationCode.StorageOperation, (byte)StorageOperationCode.Discard, new Dictionary<byte, object> { { 0, petIndex }, { 1, uuids.ToArray() } });
        return true;
    }

    /// <summary>Puts the item on in that slot, or takes it off when it is worn there.</summary>
    public void EquipItem(ItemDBData.EquipType type, int uuid)
    {
        Send(OperationCode.ItemOperation, (byte)ItemOperationCode.EquipItem, new Dictionary<byte, object> { { 0, (byte)type }, { 1, uuid } });
    }

    /// <summary>
    /// The reply to an operation on the bags: the bags as the server holds them now; a sort's flag
    /// drops, a deletion's goes to the open pet bag screen, which shows the bags again.
    /// </summary>
    public void OnItemBag(ItemOperationCode operation, short returnCode, Dictionary<byte, object> parameters)
    {
        if (returnCode == 0)
            ItemManager.SetItems(ItemManager.BagCapacity, new ItemBagResponse(parameters).Items);
        if (operation == ItemOperationCode.ItemBagSort)
            ItemManager.ClearConnectFlag(ItemManager.ItemConnectFlag.ItemBagSort);
        else if (operation == ItemOperationCode.DiscardItem && UIPetItemBagManager.Instance != null)
            UIPetItemBagManager.Instance.DelSuccessResponse();
        else if (operation == ItemOperationCode.DiscardItem)
            ItemManager.ClearConnectFlag(ItemManager.ItemConnectFlag.DiscardItem);
    }

    private static void Send(OperationCode code, byte subCode, Dictionary<byte, object> parameters)
    {
        Singleton<GameManager>.Instance.Game.Send(code, subCode, parameters);
    }
}
