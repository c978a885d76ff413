using System.Collections;
using System.Collections.Generic;
using Toram.Client;
using Toram.Common;
using Toram.Common.Events.Data;
using Toram.Common.Items;
using Toram.Common.Operations.Login;
using Toram.Common.Operations.Main.Pet;
using Toram.Common.Pets;
using Toram.Common.Operations.Main.Ranking;
using UnityEngine;

/// <summary>
/// The game's link to its server and its field: it holds the engine, logs in, hands each reply to
/// the method written for it (the engine's service runs in Update), and tells the scene managers
/// when the field is entered and left.
/// </summary>
public class GameManager : Singleton<GameManager>
{
    private readonly List<ISceneChangeManager> sceneChangeManagers = new List<ISceneChangeManager>();

    public Game Game { get; private set; }

    public bool IsFieldEntered { get; private set; }

    /// <summary>Logs in on the connected engine; the reply fills the player's data and enters the field.</summary>
    public void Login(Game game)
    {
        Game = game;
        OrbManager orbManager = Singleton<OrbManager>.Instance;
        game.AddHandler(OperationCode.Login, 0, OnLogin);
        game.AddHandler(OperationCode.ItemOperation, (byte)ItemOperationCode.GetOrbNum, orbManager.OnOrbNum);
        game.AddHandler(OperationCode.ItemOperation, (byte)ItemOperationCode.ServicePrice, orbManager.OnServicePrice);
        game.AddHandler(OperationCode.ItemOperation, (byte)ItemOperationCode.ServiceBuyItemBagSlot, orbManager.OnServiceBuy);
        game.AddHandler(OperationCode.ItemOperation, (byte)ItemOperationCode.ServiceBuyFavoriteWarpPoint, orbManager.OnServiceBuy);
        game.AddHandler(OperationCode.ItemOperation, (byte)ItemOperationCode.ServiceBuyComboPoint, orbManager.OnServiceBuy);
        game.AddHandler(OperationCode.ItemOperation, (byte)ItemOperationCode.ServiceBuySpecialQuestTime, orbManager.OnServiceBuy);
        game.AddHandler(OperationCode.PetOperation, (byte)PetOperationCode.GetList, OnPetList);
        game.AddHandler(OperationCode.PetOperation, (byte)PetOperationCode.Battle, OnPetBattle);
        game.AddHandler(OperationCode.PetOperation, (byte)PetOperationCode.Retreat, OnPetBattle);
        game.AddHandler(OperationCode.PetOperation, (byte)PetOperationCode.UnsetNew, OnPetUnsetNew);
        game.AddHandler(OperationCode.PetOperation, (byte)PetOperationCode.Remove, OnPetRemove);
        game.AddHandler(OperationCode.RankingOperation, (byte)RankingOperationCode.Personal, (code, p) => OnRanking(false, p));
        game.AddHandler(OperationCode.RankingOperation, (byte)RankingOperationCode.Guild, (code, p) => OnRanking(true, p));
        StorageManager storageManager = Singleton<StorageManager>.Instance;
        game.AddHandler(OperationCode.StorageOperation, (byte)StorageOperationCode.List, storageManager.OnStorageList);
        foreach (StorageOperationCode operation in new[] { StorageOperationCode.GetItem, StorageOperationCode.Put, StorageOperationCode.Take, StorageOperationCode.Sort, StorageOperationCode.ItemFlagChange, StorageOperationCode.Discard })
            game.AddHandler(OperationCode.StorageOperation, (byte)operation, (code, p) => storageManager.OnStorageReply(operation, code, p));
        foreach (ItemOperationCode operation in new[] { ItemOperationCode.ItemBagSort, ItemOperationCode.DiscardItem, ItemOperationCode.EquipItem })
            game.AddHandler(OperationCode.ItemOperation, (byte)operation, (code, p) => PlayerDataManager.GetPlayerDataManager().OnItemBag(operation, code, p));
        game.Send(OperationCode.Login, 0, new Dictionary<byte, object>());
    }

    /// <summary>Asks for the personal ranking board of a difficulty (-1: all).</summary>
    public void send_GetPersonalRank(int difficulty)
    {
        Game.Send(OperationCode.RankingOperation, (byte)RankingOperationCode.Personal, new Dictionary<byte, object> { { 0, difficulty } });
    }

    /// <summary>Asks for the guild ranking board of a difficulty (-1: all).</summary>
    public void send_GetGhRank(int difficulty)
    {
        Game.Send(OperationCode.RankingOperation, (byte)RankingOperationCode.Guild, new Dictionary<byte, object> { { 0, difficulty } });
    }

    /// <summary>Asks which pets have a storage box, of how many slots; the reply goes to StorageManager.</summary>
    public void PetStorageList()
    {
        Game.Send(OperationCode.StorageOperation, (byte)StorageOperationCode.List, new Dictionary<byte, object>());
    }

    /// <summary>Asks for the items in the pet's box; StorageManager is connecting until the reply.</summary>
    public void PetStorageGetItem(byte petIndex)
    {
        Singleton<StorageManager>.Instance.StartConnect(StorageManager.ConnectFlag.GetItem);
        Game.Send(OperationCode.StorageOperation, (byte)StorageOperationCode.GetItem, new Dictionary<byte, object> { { 0, petIndex } });
    }

    /// <summary>Moves the item from the bags into the pet's box.</summary>
    public void PetStoragePut(byte petIndex, int uuid)
    {
        Game.Send(OperationCode.StorageOperation, (byte)StorageOperationCode.Put, new Dictionary<byte, object> { { 0, petIndex }, { 1, uuid } });
    }

    /// <summary>Moves the item from the pet's box into the bags, into that bag when it has room.</summary>
    public void PetStorageTake(byte petIndex, byte bag, PetStorageItemData item)
    {
        Game.Send(OperationCode.StorageOperation, (byte)StorageOperationCode.Take, new Dictionary<byte, object> { { 0, petIndex }, { 1, bag }, { 2, item.GetValue() } });
    }

    /// <summary>Sorts the bags of the pet's box whose bits are set, by item id.</summary>
    public void PetStorageSort(byte petIndex, byte bagBits)
    {
        Game.Send(OperationCode.StorageOperation, (byte)StorageOperationCode.Sort, new Dictionary<byte, object> { { 0, petIndex }, { 1, bagBits } });
    }

    /// <summary>Sets the item's user flags (its lock); the bags' ItemChangeFlag is up until the reply.</summary>
    public void PetStorageItemFlagChange(byte petIndex, PetStorageItemData item, byte userFlag)
    {
        PlayerDataManager.GetPlayerDataManager().ItemManager.SetConnectFlag(ItemManager.ItemConnectFlag.ItemChangeFlag);
        Game.Send(OperationCode.StorageOperation, (byte)StorageOperationCode.ItemFlagChange, new Dictionary<byte, object> { { 0, petIndex }, { 1, item.GetValue() }, { 2, userFlag } });
    }

    /// <summary>Fills the open ranking panel with the board: rank, name, guild or member count, time.</summary>
    private void OnRanking(bool guild, Dictionary<byte, object> parameters)
    {
        UIRanking panel = FindObjectOfType<UIRanking>();
        if (panel == null)
            return;
        RankingResponse response = new RankingResponse(parameters);
        panel.refreshRankData();
        foreach (RankingData row in response.Rows)
        {
            RankBaseItem item = new RankBaseItem();
            item.strLabel1 = row.Rank.ToString();
            item.strLabel2 = row.Name;
            item.strLabel3 = guild ? row.Members.ToString() : row.Guild;
            item.strLabel4 = string.Format("{0}:{1:00}", row.Time / 60, row.Time % 60);
            panel.addList(item);
        }
        panel.refreshMyRankData(response.MyRank, response.BestRank);
        panel.refresh();
    }

    /// <summary>Asks for the player's pets; the reply renews the pet list (and the open pet screen's) and ends the guide's wait for it.</summary>
    public void PetGetList()
    {
        Game.Send(OperationCode.PetOperation, (byte)PetOperationCode.GetList, new Dictionary<byte, object>());
    }

    /// <summary>Sends the pet at index to battle; the reply goes to the pet screen.</summary>
    public void PetBattle(byte index)
    {
        SendPet(PetOperationCode.Battle, index);
    }

    /// <summary>Calls the pet at index back from battle; the reply goes to the pet screen.</summary>
    public void PetRetreat(byte index)
    {
        SendPet(PetOperationCode.Retreat, index);
    }

    /// <summary>Marks the pet at index as seen; the reply marks it in the player's pets.</summary>
    public void PetUnsetNew(byte index)
    {
        SendPet(PetOperationCode.UnsetNew, index);
    }

    /// <summary>Gives the pet at index up for its rewards; the reply goes to PetMobManager, a refusal to the pet screen.</summary>
    public void PetRemove(byte index)
    {
        SendPet(PetOperationCode.Remove, index);
    }

    /// <summary>The bonus lines of the pet petId lend the player's status their power in slot (0: the pet in battle).</summary>
    public void SetPetBonus(int slot, int petId)
    {
        PlayerDataManager.GetPlayerDataManager().PlayerStatus.PetBonus[slot] = TargetableListManagerBase<PetMobManager>.Instance.PetStatusManager.GetBonusLines(petId);
    }

    public void ClearPetBonus(int slot)
    {
        PlayerDataManager.GetPlayerDataManager().PlayerStatus.PetBonus.Remove(slot);
    }

    private void SendPet(PetOperationCode operation, byte index)
    {
        Game.Send(OperationCode.PetOperation, (byte)operation, new Dictionary<byte, object> { { 0, index } });
    }

    void Update()
    {
        if (Game != null)
            Game.Service();
    }

    public void AddSceneChangeManager(ISceneChangeManager manager)
    {
        sceneChangeManagers.Add(manager);
    }

    public void EnterField()
    {
        IsFieldEntered = true;
        foreach (ISceneChangeManager manager in LiveSceneChangeManagers())
            manager.OnEnter();
    }

    public void LeaveField()
    {
        IsFieldEntered = false;
        foreach (ISceneChangeManager manager in LiveSceneChangeManagers())
            manager.OnLeave();
    }

    /// <summary>The registered managers, less those destroyed since they registered.</summary>
    private ISceneChangeManager[] LiveSceneChangeManagers()
    {
        sceneChangeManagers.RemoveAll(m => m is Object && (Object)m == null);
        return sceneChangeManagers.ToArray();
    }

    private void OnLogin(short returnCode, Dictionary<byte, object> parameters)
    {
        if (returnCode != 0)
        {
            Debug.LogError("Login refused: " + returnCode);
            return;
        }
        LoginResponse response = new LoginResponse(parameters);
        PlayerDataManager.GetPlayerDataManager().SetLoginData(response);
        Singleton<OrbManager>.Instance.SetLoginData(response);
        Singleton<FunctionLimitManager>.Instance.SetLimits(response.SystemFlag);
        UIMapServerManager.UpdateWarpPointCapacity(response.FavoriteWarpPoints);
        UIMapMainPanelManager map = FindObjectOfType<UIMapMainPanelManager>();
        if (map != null)
            map.ChangeFavoriteWarpPoint();
        EnterField();
        PetData pet = PlayerDataManager.GetPlayerDataManager().CurrentPet;
        if (pet != null)
            StartCoroutine(ShowPetInBattle(pet));
        if (response.NewPlayer)
            Singleton<UIMainManager>.Instance.StartGuide();
    }

    /// <summary>Shows the pet in battle at the login in the field and sets its bonus, once the pet tables are loaded.</summary>
    private IEnumerator ShowPetInBattle(PetData pet)
    {
        PetMobManager pets = TargetableListManagerBase<PetMobManager>.Instance;
        while (!pets.IsPetInitialized)
            yield return null;
        pets.ShowPet(pet);
        SetPetBonus(0, pet.Id);
        PlayerDataManager.GetPlayerDataManager().UpdateStatusEquip(false);
    }

    private void OnPetList(short returnCode, Dictionary<byte, object> parameters)
    {
        PetListResponse response = new PetListResponse(parameters);
        List<PetData> pets = PlayerDataManager.GetPlayerDataManager().PetList;
        pets.Clear();
        pets.AddRange(response.Pets);
        GuideMgr guide = FindObjectOfType<GuideMgr>();
        if (guide != null)
            guide.waitPetListInfo = false;
        if (Singleton<UIPetListManager>.Exists())
            Singleton<UIPetListManager>.Instance.initListItem(response.Pets);
    }

    private void OnPetBattle(short returnCode, Dictionary<byte, object> parameters)
    {
        if (returnCode != 0)
        {
            Debug.LogWarning("Pet change refused: " + returnCode);
            return;
        }
        if (Singleton<UIPetListManager>.Exists())
            Singleton<UIPetListManager>.Instance.OnPetBattleResponse(new ChangePetResponse(parameters));
    }

    private void OnPetUnsetNew(short returnCode, Dictionary<byte, object> parameters)
    {
        if (returnCode != 0)
            return;
        PlayerDataManager player = PlayerDataManager.GetPlayerDataManager();
        PetData pet = player.GetPetDataByPetIndex(new ChangePetResponse(parameters).PetIndex);
        if (pet != null)
            player.ChangePetFlag(pet.Index, (byte)(pet.Flag | 1));
    }

    private void OnPetRemove(short returnCode, Dictionary<byte, object> parameters)
    {
        if (returnCode != 0)
            Singleton<UIPetListManager>.Instance.RecyclePetFailure();
        else
            TargetableListManagerBase<PetMobManager>.Instance.OnPetRemoved(new RemovePetResponse(parameters));
    }
}
