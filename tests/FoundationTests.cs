/*
 * Supplies the Start helper that the other test classes use to get a host on their own copy of the
 * sample account. It also checks small rule utilities: the element weakness cycle, warp button
 * defaults and counters, crista board levels, lines and binary records, and the orb crista recycle
 * store. Only the tests that need scene objects start a host; the rest call static helpers or
 * fresh objects directly.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Toram.Common.Items;
using Toram.Common.Trophies;
using UnityEngine;
using Xunit;

public class FoundationTests
{
    /// <summary>A host on a copy of the sample account, so that what a test saves stays its own.</summary>
    public static GameHost Start()
    {
        // The GUID gives every host a distinct file. The sample from the output directory is
        // copied rather than opened, so saves never reach it.
        string path = Path.Combine(Path.GetTempPath(), "account-" + Guid.NewGuid() + ".json");
        File.Copy(Path.Combine(AppContext.BaseDirectory, "account.json"), path);
        return new GameHost(path);
    }

    [Fact]
    public void ElementAdvantageFollowsTheCycle()
    {
        // Returns true for each pair in this argument order around the four-element cycle and for
        // Light and Dark both ways. A reversed pair or None returns false.
        Assert.True(PlayDataUtil.CheckWeakElement(ElementType.Fire, ElementType.Earth));
        Assert.True(PlayDataUtil.CheckWeakElement(ElementType.Earth, ElementType.Wind));
        Assert.True(PlayDataUtil.CheckWeakElement(ElementType.Wind, ElementType.Water));
        Assert.True(PlayDataUtil.CheckWeakElement(ElementType.Water, ElementType.Fire));
        Assert.True(PlayDataUtil.CheckWeakElement(ElementType.Light, ElementType.Dark));
        Assert.True(PlayDataUtil.CheckWeakElement(ElementType.Dark, ElementType.Light));
        Assert.False(PlayDataUtil.CheckWeakElement(ElementType.Earth, ElementType.Fire));
        Assert.False(PlayDataUtil.CheckWeakElement(ElementType.None, ElementType.Fire));
    }

    [Fact]
    public void WarpButtonsResetWhenTheyWake()
    {
        GameHost host = Start();
        GameObject go = new GameObject("Map");
        UIWorldMapTransmit transmit = go.AddComponent<UIWorldMapTransmit>();
        // These defaults already hold right after AddComponent, before any frame has run.
        Assert.Equal(UIWorldMapTransmit.TransmitButtonState.SetTransmit, transmit.ButtonState);
        Assert.Equal(-1, transmit.FieldId);
        UIFavoriteWarpSetButton favourite = go.AddComponent<UIFavoriteWarpSetButton>();
        // A favourite button set to Clear is back at Set after a single frame.
        favourite.State = UIFavoriteWarpSetButton.setButtonState.Clear;
        host.Run("step");
        Assert.Equal(UIFavoriteWarpSetButton.setButtonState.Set, favourite.State);

        // The warp point number and the warp point capacity live in separate managers and are
        // updated independently.
        WarpPointManager.UpdateWarpPointNum(4);
        UIMapServerManager.UpdateWarpPointCapacity(6);
        Assert.Equal(4, WarpPointManager.WarpPointNum);
        Assert.Equal(6, UIMapServerManager.WarpPointNum);
    }

    [Fact]
    public void CristaBoardLevelsLinesAndRecords()
    {
        // Board state is static and shared across tests, so it is cleared before the levels are
        // computed.
        CristaUtility.node_levelClear();
        CristaUtility.CheckAllLevel(new Dictionary<CristaColor, List<int>> { { CristaColor.Red, new List<int> { 1, 2, 3, 13 } }, { CristaColor.Green, new List<int> { 5 } } });
        // Of Red's nodes {1, 2, 3, 13}, only 1 and 2 end up as triggers; Green's node 5 gives
        // none. Node 13 is reported at level 2.
        Assert.Equal(new List<int> { 1, 2 }, CristaUtility.color_triggerDic[CristaColor.Red]);
        Assert.Empty(CristaUtility.color_triggerDic[CristaColor.Green]);
        Assert.Equal(2, CristaUtility.CheckLevelByNodeId(13));
        Assert.Equal(CristaColor.Red, CristaUtility.CheckColorByNodeId(2));
        Assert.Equal(CristaColor.Green, CristaUtility.CheckColorByNodeId(5));

        Assert.Equal(3, CristaUtility.CheckCommLine(new List<int> { 1, 2, 13 }).Count);
        Assert.Equal(5, CristaUtility.CheckCommLine2(new List<int> { 1, 2 }).Count);

        CristatPet pet = new CristatPet();
        // The second initData replaces the node list instead of adding to it, and
        // EquipType_NodeDic reflects the second set.
        pet.initData(new List<int> { 13, 1, 2 });
        pet.initData(new List<int> { 13, 2, 5 });
        Assert.Equal(2, pet.EquipType_NodeDic[6]);
        Assert.Equal(0, pet.EquipType_NodeDic[1]);
        Assert.Equal(new List<int> { 13, 2, 5 }, pet.nodeList);

        MemoryStream ms = new MemoryStream();
        BinaryWriter w = new BinaryWriter(ms);
        // The stream holds one short for the type, ten (id, value) short pairs and then seven
        // shorts. Both records read from one reader, so the map starts right after the skill's 21
        // shorts.
        w.Write((short)4);
        for (short i = 0; i < 10; i++)
        {
            w.Write((short)(100 + i));
            w.Write((short)i);
        }
        for (short i = 0; i < 7; i++)
            w.Write((short)(200 + i));
        ms.Position = 0;
        BinaryReader r = new BinaryReader(ms);
        CristaSkillData skill = new CristaSkillData();
        skill.setData(r);
        CristaMapData map = new CristaMapData();
        map.setData(r);
        Assert.Equal(4, skill.type);
        Assert.Equal(109, skill.capId[9]);
        Assert.Equal(9, skill.capVal[9]);
        // 206 is the seventh short written, and it is expected at skillID index 7.
        Assert.Equal(206, map.skillID[7]);
    }

    [Fact]
    public void OrbCristaRecycleStoreKeepsRewardsPerItem()
    {
        OrbMagicCristaItemManager store = new OrbMagicCristaItemManager();
        // Before any reply the check passes. After ReceiveRecycleItem it fails exactly once and
        // then passes again.
        Assert.True(store.CheckPetRecycle());
        RewardResponseData reply = new RewardResponseData(new Dictionary<object, object> { { (byte)0, Toram.Common.Items.RewardData.GetUnityHash(new[] { new RewardData { Type = 1, Value = 34025, Num = 2 } }) } });
        store.ReceiveRecycleItem(8, reply);
        Assert.False(store.CheckPetRecycle());
        Assert.True(store.CheckPetRecycle());
        Assert.Equal(34025, store.GetReceiverRecycleItem(8)[0].Value);
        // Rewards are stored per item id, so id 9, which never got a reply, yields null.
        Assert.Null(store.GetReceiverRecycleItem(9));
        // A failure sets ReceiveFailure. The next check returns false and clears the flag.
        store.ReceiveRecycleItemFailure();
        Assert.True(store.ReceiveFailure);
        Assert.False(store.CheckPetRecycle());
        Assert.False(store.ReceiveFailure);
    }
}
