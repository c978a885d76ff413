using System.Collections.Generic;
using Toram.Client;
using Toram.Common;
using Toram.Common.Operations.Login;
using Toram.Common.Operations.Main.Pet;
using Toram.Common.Pets;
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
        game.Send(OperationCode.Login, 0, new Dictionary<byte, object>());
    }

    /// <summary>Asks for the player's pets; the reply renews the pet list and ends the guide's wait for it.</summary>
    public void PetGetList()
    {
        Game.Send(OperationCode.PetOperation, (byte)PetOperationCode.GetList, new Dictionary<byte, object>());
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
        EnterField();
        if (response.NewPlayer)
            Singleton<UIMainManager>.Instance.StartGuide();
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
    }
}
