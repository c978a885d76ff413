using System.Collections.Generic;
using Toram.Client;
using Toram.Client.Command;
using Toram.Common.Operations.Login;
using Toram.Common.Operations.Main.Orb;
using Toram.Common.Orbs;

/// <summary>
/// The player's orbs and the services bought with them. A request raises its connect flag, which
/// stays up until its reply (until the last, when several are out); ConnectErrCheck then gives that
/// reply's result, 0 when done.
/// </summary>
public class OrbManager : Singleton<OrbManager>
{
    public enum ConnectFlag
    {
        InitOrbService,
        ServicePriceBuy,
        Recycle,
    }

    private readonly Dictionary<ConnectFlag, int> waiting = new Dictionary<ConnectFlag, int>();
    private readonly Dictionary<ConnectFlag, int> results = new Dictionary<ConnectFlag, int>();
    private readonly Dictionary<OrbServiceType, int> servicePrices = new Dictionary<OrbServiceType, int>();
    private readonly OrbEquipItemManager orbEquipItemManager = new OrbEquipItemManager();

    public int OrbNum { get; private set; }

    public int AvatarTicket { get; private set; }

    public OrbEquipItemManager OrbEquipItemManager { get { return orbEquipItemManager; } }

    private Game Game { get { return Singleton<GameManager>.Instance.Game; } }

    public bool CheckConnectFlag(ConnectFlag flag)
    {
        int count;
        return waiting.TryGetValue(flag, out count) && count > 0;
    }

    public int ConnectErrCheck(ConnectFlag flag)
    {
        int result;
        return results.TryGetValue(flag, out result) ? result : 0;
    }

    /// <summary>Raises the flag for a request going out.</summary>
    public void StartConnect(ConnectFlag flag)
    {
        int count;
        waiting.TryGetValue(flag, out count);
        waiting[flag] = count + 1;
    }

    private void EndConnect(ConnectFlag flag, int result)
    {
        if (CheckConnectFlag(flag))
            waiting[flag]--;
        results[flag] = result;
    }

    public void GetOrbNum()
    {
        OrbOperations.GetOrbNum(Game);
    }

    public void ServicePrice(OrbServiceType type)
    {
        OrbOperations.ServicePrice(Game, type);
    }

    /// <summary>The price the server last gave, or -1 where the service can't be bought.</summary>
    public int GetServicePrice(OrbServiceType type)
    {
        int price;
        return servicePrices.TryGetValue(type, out price) ? price : -1;
    }

    /// <summary>Buys one more bag slot at that price; false when the orbs don't reach it.</summary>
    public bool ServiceBuyItemBagSlot(int price)
    {
        if (price > OrbNum)
            return false;
        OrbOperations.ServiceBuyItemBagSlot(Game, price);
        return true;
    }

    public void ServiceBuyFavoriteWarpPoint()
    {
        OrbOperations.ServiceBuyFavoriteWarpPoint(Game);
    }

    public void SetLoginData(LoginResponse data)
    {
        OrbNum = data.OrbNum;
        AvatarTicket = data.AvatarTicket;
        orbEquipItemManager.SetItems(data.OrbEquipItems);
    }

    public void OnOrbNum(short returnCode, Dictionary<byte, object> parameters)
    {
        OrbNumResponse response = new OrbNumResponse(parameters);
        OrbNum = response.OrbNum;
        AvatarTicket = response.AvatarTicket;
        EndConnect(ConnectFlag.InitOrbService, returnCode);
    }

    public void OnServicePrice(short returnCode, Dictionary<byte, object> parameters)
    {
        OrbServiceResponse response = new OrbServiceResponse(parameters);
        servicePrices[response.ServiceType] = response.Price;
        EndConnect(ConnectFlag.InitOrbService, returnCode);
    }

    /// <summary>A purchase's reply: the orbs and price now, and a bought bag slot or favourite warp point.</summary>
    public void OnServiceBuy(short returnCode, Dictionary<byte, object> parameters)
    {
        OrbServiceResponse response = new OrbServiceResponse(parameters);
        OrbNum = response.OrbNum;
        servicePrices[response.ServiceType] = response.Price;
        if (returnCode == 0 && response.ServiceType == OrbServiceType.ItemSlot)
            PlayerDataManager.GetPlayerDataManager().ItemManager.BagCapacity = response.Count;
        if (returnCode == 0 && response.ServiceType == OrbServiceType.FavoriteWarpPoint)
            UIMapServerManager.UpdateWarpPointCapacity(response.Count);
        EndConnect(ConnectFlag.ServicePriceBuy, returnCode);
    }
}
