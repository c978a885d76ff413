using System.Collections.Generic;
using Toram.Common;
using Toram.Common.Items;
using Toram.Common.Operations.Main.Pet;
using Toram.Common.Operations.Main.PetStorage;
using Toram.Common.Pets;

/// <summary>
/// The pets' storage boxes as the server last told them, by pet index. A request for a box's items
/// raises the connect flag (IsConnect) until its reply; a refused one sets IsError. Each storage reply
/// is applied to the boxes and the bags, then handed to the pet bag screen's method for it.
/// </summary>
public class StorageManager : Singleton<StorageManager>
{
    public enum ConnectFlag
    {
        Non,
        GetItem,
    }

    /// <summary>One pet's box: CapacityNum slots in bags of ItemManager.BagSize, each item at its slot.</summary>
    public class StorageBoxData
    {
        private readonly List<ItemData> items = new List<ItemData>();

        public int CapacityNum { get; set; }

        public int ItemNum { get { return items.Count; } }

        public List<ItemData> GetBagItemList(int bag)
        {
            return items.FindAll(item => item.Location / ItemManager.BagSize == bag);
        }

        public ItemData GetItemDataFromUuid(int uuid)
        {
            return items.Find(item => item.Uuid == uuid);
        }

        public void SetItems(PetStorageItemData[] records)
        {
            items.Clear();
            foreach (PetStorageItemData record in records)
                items.Add(new ItemData(record));
        }
    }

    private readonly Dictionary<byte, StorageBoxData> boxes = new Dictionary<byte, StorageBoxData>();
    private ConnectFlag connectFlag;

    public bool IsConnect { get { return connectFlag != ConnectFlag.Non; } }

    public bool IsError { get; private set; }

    /// <summary>The pet's box, or null when the server gave the pet none.</summary>
    public StorageBoxData GetPetStorageBox(byte petIndex)
    {
        StorageBoxData box;
        boxes.TryGetValue(petIndex, out box);
        return box;
    }

    /// <summary>The record of an item as a storage request carries it.</summary>
    public static PetStorageItemData CreatePetStorageData(ItemData item)
    {
        return new PetStorageItemData
        {
            Uuid = item.Uuid, Id = item.Id, Location = item.Location, Count = item.Count, Refine = item.Refine, Ability = item.Ability,
            Slot1 = item.Slot1, Color1 = item.Color1, Color2 = item.Color2, Color3 = item.Color3, UserFlag = item.UserFlag,
        };
    }

    public void UpdatePetStorageListByPetIndex(byte petIndex, PetStorageItemData[] items, ConnectFlag flag)
    {
        if (!boxes.ContainsKey(petIndex))
            boxes[petIndex] = new StorageBoxData();
        boxes[petIndex].SetItems(items);
        connectFlag = flag;
    }

    /// <summary>Raises the flag for a request going out, and forgets the last refusal.</summary>
    public void StartConnect(ConnectFlag flag)
    {
        connectFlag = flag;
        IsError = false;
    }

    /// <summary>The boxes the server keeps: one per pet listed, of the pet's Storage slots.</summary>
    public void OnStorageList(short returnCode, Dictionary<byte, object> parameters)
    {
        foreach (PetData pet in new PetListResponse(parameters).Pets)
        {
            if (!boxes.ContainsKey(pet.Index))
                boxes[pet.Index] = new StorageBoxData();
            boxes[pet.Index].CapacityNum = pet.Storage;
        }
        UIPetItemBagManager panel = UIPetItemBagManager.Instance;
        if (panel != null)
            panel.StorageListCallBack();
    }

    /// <summary>
    /// The reply to a storage operation: when done, the box and the bags it carries are taken in;
    /// then the open pet bag screen hears of it (a sort's refusal as FailureSort).
    /// </summary>
    public void OnStorageReply(StorageOperationCode operation, short returnCode, Dictionary<byte, object> parameters)
    {
        PetStorageSortItemResponse response = returnCode == 0 ? new PetStorageSortItemResponse(parameters) : null;
        UIPetItemBagManager panel = UIPetItemBagManager.Instance;
        if (response != null && (operation != StorageOperationCode.Sort || panel == null))
            UpdatePetStorageListByPetIndex(response.PetIndex, response.StorageItemList, ConnectFlag.Non);
        if (response != null && response.BagItemList != null)
        {
            ItemManager itemManager = PlayerDataManager.GetPlayerDataManager().ItemManager;
            itemManager.SetItems(itemManager.BagCapacity, response.BagItemList);
        }
        if (operation == StorageOperationCode.GetItem && response == null)
        {
            IsError = true;
            connectFlag = ConnectFlag.Non;
        }
        if (operation == StorageOperationCode.ItemFlagChange)
            PlayerDataManager.GetPlayerDataManager().ItemManager.ClearConnectFlag(ItemManager.ItemConnectFlag.ItemChangeFlag);
        if (operation == StorageOperationCode.Discard && panel == null)
            PlayerDataManager.GetPlayerDataManager().ItemManager.ClearConnectFlag(ItemManager.ItemConnectFlag.DiscardItem);
        if (panel == null)
            return;
        switch (operation)
        {
            case StorageOperationCode.GetItem:
                panel.ItemCallBack(response == null ? null : response.StorageItemList);
                break;
            case StorageOperationCode.Put:
                panel.PutInCallBack();
                break;
            case StorageOperationCode.Take:
                panel.TakeCallBack();
                break;
            case StorageOperationCode.Sort:
                if (response == null)
                    panel.FailureSort();
                else
                    panel.OnSortResponse(response);
                break;
            case StorageOperationCode.ItemFlagChange:
                panel.OnLockResponse();
                break;
            case StorageOperationCode.Discard:
                panel.DelSuccessResponse();
                break;
        }
    }
}
