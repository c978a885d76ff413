/*
 * Checks how the client handles server data: what login fills into the player's stores, how orb
 * purchases sent as reconnection data settle on a later step, and how field changes reach
 * registered scene managers. Purchases follow one pattern. Invoking a request raises the
 * ServicePriceBuy connect flag at once, and only the next step clears it, sets the error code and
 * changes the orb count. A refused purchase leaves the orbs unchanged and the error code nonzero.
 * The third test builds its own account file instead of using the default login.
 */
using System;
using System.IO;
using Toram.Client;
using Toram.Common.Orbs;
using UnityEngine;
using Xunit;

public class ServerLinkTests
{
    [Fact]
    public void LoginFillsThePlayersDataAndEntersTheField()
    {
        // Start logs in with the default account, so every value below is that account's login
        // data and nothing set by the test.
        FoundationTests.Start();
        PlayerDataManager player = PlayerDataManager.GetPlayerDataManager();
        Assert.Same(player.gameObject, PlayerDataManager.FindPlayer());
        Assert.Equal(125000, player.PlayerStatus.GameStatus.Gold);
        Assert.Equal(1, player.PlayerProperties.Height);

        ItemManager items = player.ItemManager;
        // There are two bags with 23 free places. Bag 0 holds uuids 1 to 6, bag 1 holds one item
        // and bag 2 none, and uuid 7 is a stack of five.
        Assert.Equal(2, items.BagCount);
        Assert.Equal(23, items.BagRestCount);
        Assert.Equal(new[] { 1, 2, 3, 4, 5, 6 }, items.GetBagItemList(0).ConvertAll(i => i.Uuid));
        Assert.Equal(5, items.GetItemDataFromUuid(7).Count);
        Assert.Equal(1, items.GetBagItemCount(1));
        Assert.Equal(0, items.GetBagItemCount(2));

        // The equipped weapon, body and empty decoration slot are read from the player's status.
        // The item manager answers by uuid which slot an item fills and whether it is equipped.
        ItemData weapon = player.PlayerStatus.GetEquip(ItemDBData.EquipType.Weapon);
        Assert.Equal(10001, weapon.Id);
        Assert.Equal(ItemDBData.ItemType.OneHandSword, (ItemDBData.ItemType)weapon.Type);
        Assert.Equal(20002, player.PlayerStatus.EquipItemData.Body.Id);
        Assert.Null(player.PlayerStatus.EquipItemData.Decoration);
        Assert.Equal(ItemDBData.EquipType.SubWeapon, items.GetItemEquippedType(2));
        Assert.False(items.CheckEquipItem(4));
        // Only uuid 4 has the AddEquip type, and it is not equipped.
        Assert.Equal(new[] { 4 }, items.GetItemTypeList(new[] { ItemDBData.ItemType.AddEquip }).ConvertAll(i => i.Uuid));

        // Pets keep their login order, and the first one is the current pet.
        Assert.Equal(new[] { 50010, 50800, 50020 }, player.PetList.ConvertAll(p => p.Id));
        Assert.Equal(50010, player.CurrentPet.Id);
        Assert.Equal(40, Singleton<OrbManager>.Instance.OrbNum);
        Assert.Equal(3, UIMapServerManager.WarpPointNum);
        Assert.False(Singleton<FunctionLimitManager>.Instance.IsLimited(Toram.Common.Systems.GameSystemFlag.Shop));
        Assert.True(Singleton<GameManager>.Instance.IsFieldEntered);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void ReconnectResendsTheComboPointAndSpecialQuestPurchases()
    {
        GameHost host = FoundationTests.Start();
        OrbManager orbs = Singleton<OrbManager>.Instance;
        Game game = Singleton<GameManager>.Instance.Game;

        // A combo point purchase at price 8 raises the flag while the 40 orbs stay unchanged.
        // After a step the flag is down, the error code is 0, and 40 − 8 leaves 32.
        new OrbServiceBuyComboPointReconnectionData(8).Invoke(game);
        Assert.True(orbs.CheckConnectFlag(OrbManager.ConnectFlag.ServicePriceBuy));
        Assert.Equal(40, orbs.OrbNum);
        host.Run("step");
        Assert.False(orbs.CheckConnectFlag(OrbManager.ConnectFlag.ServicePriceBuy));
        Assert.Equal(0, orbs.ConnectErrCheck(OrbManager.ConnectFlag.ServicePriceBuy));
        Assert.Equal(32, orbs.OrbNum);

        // A special quest purchase at price 3 for quest 7001 settles the same way and takes 32
        // orbs down to 29.
        new OrbServiceBuySpecialQuestReconnectionData(3, 7001).Invoke(game);
        Assert.True(orbs.CheckConnectFlag(OrbManager.ConnectFlag.ServicePriceBuy));
        host.Run("step");
        Assert.False(orbs.CheckConnectFlag(OrbManager.ConnectFlag.ServicePriceBuy));
        Assert.Equal(0, orbs.ConnectErrCheck(OrbManager.ConnectFlag.ServicePriceBuy));
        Assert.Equal(29, orbs.OrbNum);
    }

    [Fact]
    public void OrbPurchasesFollowThePriceTheOrbsAndTheBagLimit()
    {
        // Writes an account with 12 orbs, bag capacity 99, the Shop function limited, quest 7001
        // listed and three service prices. It then starts a host from that file in place of the
        // default login.
        string path = Path.Combine(Path.GetTempPath(), "server-link-account.json");
        File.WriteAllText(path, "{ \"orbs\": 12, \"bagCapacity\": 99, \"limits\": [\"Shop\"], \"specialQuestTimes\": { \"7001\": 0 },"
            + " \"servicePrices\": { \"ItemSlot\": 10, \"ComboPoint\": 8, \"SpecialQuestTime\": 3 } }");
        GameHost host = new GameHost(path);
        OrbManager orbs = Singleton<OrbManager>.Instance;
        Game game = Singleton<GameManager>.Instance.Game;
        Assert.True(Singleton<FunctionLimitManager>.Instance.IsLimited(Toram.Common.Systems.GameSystemFlag.Shop));
        Assert.False(Singleton<FunctionLimitManager>.Instance.IsLimited(Toram.Common.Systems.GameSystemFlag.PetRecycle));

        // Sends a request and expects it to be refused: after one step the error code is nonzero,
        // the flag is cleared and the orb count is unchanged.
        Action<IReconnectionSubData> refused = data =>
        {
            int before = orbs.OrbNum;
            data.Invoke(game);
            host.Run("step");
            Assert.NotEqual(0, orbs.ConnectErrCheck(OrbManager.ConnectFlag.ServicePriceBuy));
            Assert.False(orbs.CheckConnectFlag(OrbManager.ConnectFlag.ServicePriceBuy));
            Assert.Equal(before, orbs.OrbNum);
        };
        // The combo point request offers 5 against an account price of 8, and quest 7002 is not
        // among the account's listed quests.
        refused(new OrbServiceBuyComboPointReconnectionData(5));
        refused(new OrbServiceBuySpecialQuestReconnectionData(3, 7002));
        // The favorite warp point purchase goes through the manager's own method. The account
        // lists no price for it, and the step ends with a nonzero error code.
        orbs.ServiceBuyFavoriteWarpPoint();
        host.Run("step");
        Assert.NotEqual(0, orbs.ConnectErrCheck(OrbManager.ConnectFlag.ServicePriceBuy));

        // Asking for a price raises InitOrbService instead, and the price of 10 is only readable
        // after the step clears that flag.
        orbs.ServicePrice(OrbServiceType.ItemSlot);
        Assert.True(orbs.CheckConnectFlag(OrbManager.ConnectFlag.InitOrbService));
        host.Run("step");
        Assert.False(orbs.CheckConnectFlag(OrbManager.ConnectFlag.InitOrbService));
        Assert.Equal(10, orbs.GetServicePrice(OrbServiceType.ItemSlot));
        // A bag slot purchase at 20, which differs from the fetched 10, returns false at once. The
        // purchase at 10 returns true, and its step takes the orbs from 12 to 2, grows capacity
        // from 99 to 100 and resets the stored price to -1.
        Assert.False(orbs.ServiceBuyItemBagSlot(20));
        Assert.True(orbs.ServiceBuyItemBagSlot(10));
        host.Run("step");
        Assert.Equal(2, orbs.OrbNum);
        Assert.Equal(100, PlayerDataManager.GetPlayerDataManager().ItemManager.BagCapacity);
        Assert.Equal(-1, orbs.GetServicePrice(OrbServiceType.ItemSlot));

        // With 2 orbs left, a combo point purchase at the listed price of 8 is refused.
        refused(new OrbServiceBuyComboPointReconnectionData(8));
    }

    /// <summary>
    /// Counts the enter and leave calls it receives, so the test can tell which registered managers
    /// were reached.
    /// </summary>
    class SceneWatcher : MonoBehaviour, ISceneChangeManager
    {
        public int Entered, Left;
        public void OnEnter() { Entered++; }
        public void OnLeave() { Left++; }
    }

    [Fact]
    public void FieldChangesReachTheSceneManagersStillAlive()
    {
        FoundationTests.Start();
        GameManager manager = Singleton<GameManager>.Instance;
        SceneWatcher kept = new GameObject("Kept").AddComponent<SceneWatcher>();
        SceneWatcher gone = new GameObject("Gone").AddComponent<SceneWatcher>();
        manager.AddSceneChangeManager(kept);
        manager.AddSceneChangeManager(gone);
        // The second watcher's object is destroyed after registration. The leave and enter that
        // follow skip it, while the first watcher gets one call of each.
        UnityEngine.Object.DestroyImmediate(gone.gameObject);
        manager.LeaveField();
        Assert.False(manager.IsFieldEntered);
        manager.EnterField();
        Assert.Equal(1, kept.Left);
        Assert.Equal(1, kept.Entered);
        Assert.Equal(0, gone.Left + gone.Entered);
    }
}
