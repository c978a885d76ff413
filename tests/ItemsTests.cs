/*
 * Covers pop-up windows and item display. This includes the message, wait and check-box pop-ups,
 * the locked-function notice, item and pet tooltips, quest reward rows and their drop info, store
 * list clicks, the favourite warp point test window and the item info panel. Pop-ups are built
 * with UIPopBaseWindow.CreatePopUpWindow under UIMainManager, given contents with Initialize and
 * shown with Open. MessageCheck reports the answer, with 0 meaning none yet. Layouts are compared
 * as text from the host's show command, which prints each child indented, label text in quotes and
 * sprite names in brackets.
 */
using System.Collections.Generic;
using Toram.Common.Items;
using UnityEngine;
using Xunit;

public class ItemsTests
{
    /// <summary>
    /// Path of the one pop-up window created under UIMainManager.
    /// </summary>
    private const string PopUp = "UIMainManager/PopUpWindowBasePanel(Clone)";

    private static UIPopBaseWindow OpenPopUp(PopBaseWindow contents)
    {
        // Contents are set with Initialize before Open, the same order every pop-up test here
        // uses.
        UIPopBaseWindow popUp = UIPopBaseWindow.CreatePopUpWindow(Singleton<UIMainManager>.Instance.transform);
        popUp.Initialize(contents);
        popUp.Open();
        return popUp;
    }

    [Fact]
    public void MessagePopUpShowsItsTextsAndAnswersWithItsButton()
    {
        GameHost host = FoundationTests.Start();
        List<int> told = new List<int>();
        UIPopBaseWindow popUp = OpenPopUp(new PopUpMessageWindow("Release pet", new[] { "Release Little Fox?", "It cannot be undone." }, 1f, told.Add, "Release"));
        host.Run("step 2");
        // Two frames after Open the window has grown to full scale.
        Assert.Equal(Vector3.one, popUp.transform.Find("Window").localScale);
        // The two message strings are joined by a newline in a single label. The last constructor
        // argument becomes the button's label.
        Assert.Equal("PopUpWindowBasePanel(Clone)\n  Window\n    Background [popup_window]\n    TitleParent\n      UILabel(Clone) \"Release pet\"\n"
            + "    MessageParent\n      UILabel(Clone) \"Release Little Fox?\\nIt cannot be undone.\"\n      UIButton(Clone)\n        Background [flex_butt01]\n        Label \"Release\"\n", host.Run("show " + PopUp));
        Assert.Equal(0, popUp.MessageCheck());
        host.Run("click " + PopUp + "/Window/MessageParent/UIButton(Clone)");
        // The click sets MessageCheck to 1 and passes the same 1 to the callback once.
        Assert.Equal(1, popUp.MessageCheck());
        Assert.Equal(new[] { 1 }, told);

        // A window reused for new contents shows only those; a button that may not be pushed only closes (2).
        popUp.Initialize(new PopUpMessageWindow("Add a bag slot", "Close", false, new PopUpMessageWindow.MessageData(Vector2.zero, 1f, "The bag is full.", UIWidget.Pivot.Top)));
        // Reinitialising the same window replaces all earlier content, so no trace of "Release" is
        // left.
        host.Run("step");
        Assert.DoesNotContain("Release", host.Run("show " + PopUp));
        host.Run("click " + PopUp + "/Window/MessageParent/UIButton(Clone)");
        // A button that may not be pushed only closes the window, and the answer is 2 instead of
        // 1.
        Assert.Equal(2, popUp.MessageCheck());
        // Close shrinks the window to zero scale over two frames but keeps the object. Closed
        // removes it a frame later.
        popUp.Close();
        host.Run("step 2");
        Assert.Equal(Vector3.zero, popUp.transform.Find("Window").localScale);
        popUp.Closed();
        host.Run("step");
        Assert.Null(GameHost.Find(PopUp));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void WaitPopUpCountsDownUnlessCancelled()
    {
        GameHost host = FoundationTests.Start();
        UIPopBaseWindow popUp = OpenPopUp(new PopUpLoadingWaitWindow("Recycle", "Recycling...", 1f));
        // The answer is 1 while the wait is running.
        Assert.Equal(1, popUp.MessageCheck());
        host.Run("step 8");
        // The countdown shows "1" after 8 frames. After 16 frames it shows "0" and the answer has
        // become 2.
        Assert.Contains("\"1\"", host.Run("show " + PopUp));
        Assert.Equal(1, popUp.MessageCheck());
        host.Run("step 8");
        Assert.Equal(2, popUp.MessageCheck());
        Assert.Contains("\"0\"", host.Run("show " + PopUp));

        popUp.Initialize(new PopUpLoadingWaitWindow("Recycle", "Recycling...", 4f));
        host.Run("step");
        // MessageAction(3) cancels a four-second wait. 80 frames later the answer is still 3 and
        // never reaches 2.
        popUp.MessageAction(3);
        host.Run("step 80");
        Assert.Equal(3, popUp.MessageCheck());
    }

    [Fact]
    public void CheckBoxPopUpReportsTheTickedBitsOnOk()
    {
        GameHost host = FoundationTests.Start();
        // The check-box prototype needs a collider to be clicked, a label for its text and a Check
        // child that marks it ticked.
        GameObject checkBox = Engine.BuildAsset(() =>
        {
            GameObject box = new GameObject("CheckBox");
            box.AddComponent<BoxCollider>();
            box.AddComponent<UILabel>();
            new GameObject("Check").transform.SetParent(box.transform, false);
            return box;
        });
        int reported = -1;
        UIPopBaseWindow popUp = OpenPopUp(new PopUpBitCheckBoxWindow("Sort", "Choose the bags to sort.", 3, bits => reported = bits,
            new[] { "A", "B", "C" }, new[] { new Vector2(-150f, -250f), new Vector2(0f, -250f), new Vector2(150f, -250f) }, checkBox));
        host.Run("step");
        string boxes = PopUp + "/Window/MessageParent/";
        // Box A is shown ticked before any click.
        Assert.Contains("CheckBox(Clone) \"A\"\n        Check\n", host.Run("show " + PopUp));
        host.Run("click " + boxes + "CheckBox(Clone)");
        // Clicking A removes its Check child, which unticks it.
        Assert.Null(GameHost.Find(boxes + "CheckBox(Clone)/Check"));
        // Calling a child's onClick directly changes nothing reported, because only the OK button
        // calls back.
        popUp.MessageParent.GetChild(4).GetComponent<UIEventListener>().onClick(null);
        Assert.Equal(-1, reported);
        host.Run("click " + boxes + "UIButton(Clone)");
        // 6 is binary 110: the lowest bit is clear and the next two are set.
        Assert.Equal(6, reported);
        Assert.Equal(1, popUp.MessageCheck());
    }

    [Fact]
    public void LimitedFunctionMessageWaitsForItsAnswer()
    {
        GameHost host = FoundationTests.Start();
        bool closed = false;
        // The callback waits for the answer: it has not run two frames after opening.
        Singleton<FunctionLimitManager>.Instance.ShowLimitedFunctionMessage(() => closed = true);
        host.Run("step 2");
        Assert.Contains("\"This function is locked for now.\"", host.Run("show " + PopUp));
        Assert.False(closed);
        host.Run("click " + PopUp + "/Window/MessageParent/UIButton(Clone)");
        // After the button and one more frame the callback has run and the pop-up is gone.
        host.Run("step");
        Assert.True(closed);
        Assert.Null(GameHost.Find(PopUp));
    }
}

public class ItemsJobsTests
{
    private const string PopUp = "UIMainManager/PopUpWindowBasePanel(Clone)";
    /// <summary>
    /// The scroll panel of the quest reward pop-up, where each reward adds one row.
    /// </summary>
    private const string Rows = PopUp + "/Window/MessageParent/PopUpScroll(Clone)/ScrollPanel";

    [Fact]
    public void TooltipShowsLocksDescriptionPropertiesAndResonance()
    {
        FoundationTests.Start();
        ItemProperty property = new ItemProperty();
        // The property block shared by both tooltip forms. It holds the caps, a line in another
        // colour tag, and the element, followed by a heading for the resonance levels.
        string properties = "[ffffff]STR +5[ffffff][ffffff]Critical +30[ffffff]\n[ff8888]INT -2[ffffff]\n[ffffff]Fire element[ffffff]\n\n共振\n";
        string level3 = "等级3:After 10 hits: 10% chance of Water elementINT -3, accuracy +5, damage 150%. After 50 hits: 10% chance of Water elementINT -3, accuracy +5, damage 150%. ";
        // The plain form adds trade and buy lines and the description wrapped to the window before
        // the requirement, properties and every level's line.
        Assert.Equal("Can be traded\nCan be bought\n\nA crista that lends its owner\nstrength. Set it in a weapon.\n\n需要One-handed sword或Two-handed sword\n" + properties
            + "等级1:HP under 30%: 20% chance of STR +10 for 5s, cooldown 30s. \n" + level3 + "\n", property.GetMagicProperty(60001));
        // Given level 1, the database form drops the trade and description lines and tags the
        // requirement, level 1 and the other levels each in their own colour.
        Assert.Equal("[ff8888]需要One-handed sword或Two-handed sword\n" + properties
            + "[00dd00]等级1:HP under 30%: 20% chance of STR +10 for 5s, cooldown 30s. [-]\n[888888]" + level3 + "[-]\n", property.ItemDBPropertyString(60001, 1));
    }

    [Fact]
    public void DescriptionsWrapAtTheirBreaks()
    {
        FoundationTests.Start();
        ItemProperty property = new ItemProperty();
        // A line break at the window's last character, then the rest; an indented line with no space to break at.
        Assert.Equal("A fang from a beast of the wild\nSmiths use it in their work.\n\n", property.GetMagicProperty(90001));
        // The indented recipe line has no space to break at, so it stays whole.
        Assert.Equal("Can be bought\n\nSold in the item shop.\n Recipe:FireDragonScale+VolcanoAsh+Water\n\n", property.GetMagicProperty(90002));
        // An item with no properties yields an empty string.
        Assert.Equal(string.Empty, property.ItemDBPropertyString(10001));
        // Cap 65 with value 1 is rendered as the element line in white tags.
        Assert.Equal("[ffffff]Fire element[ffffff]", UIItemProperty.AddCapProperty(65, 1, (ItemPropertyTextManager)Singleton<LocalizeManager>.Instance.Get(LocalizeManager.LocalizeType.ItemProperty), (SystemTextManager)Singleton<LocalizeManager>.Instance.Get(LocalizeManager.LocalizeType.System)));
    }

    /// <summary>
    /// Builds an event quest reward pop-up from the given rewards and opens it.
    /// </summary>
    private static UIPopBaseWindow RewardPopUp(params RewardData[] rewards)
    {
        UIPopBaseWindow popUp = UIPopBaseWindow.CreatePopUpWindow(Singleton<UIMainManager>.Instance.transform);
        popUp.Initialize(new EventQuestRewardPopWindow(new List<RewardData>(rewards)));
        popUp.Open();
        return popUp;
    }

    [Fact]
    public void QuestRewardsAppearRowByRowThenTheCloseButton()
    {
        GameHost host = FoundationTests.Start();
        // There are six rewards, and type 5 is skipped, so five rows are expected.
        UIPopBaseWindow popUp = RewardPopUp(new RewardData { Type = 0, Value = 500 }, new RewardData { Type = 1, Value = 90001, Num = 3 },
            new RewardData { Type = 5, Value = 1 }, new RewardData { Type = 2, Value = 1200 }, new RewardData { Type = 7, Value = 300 }, new RewardData { Type = 11, Value = 4 });
        host.Run("step 4");
        Assert.Contains("\"Quest reward\"", host.Run("show " + PopUp));
        // The close button does not exist until every row has been shown.
        Assert.Null(GameHost.Find(PopUp + "/Window/MessageParent/PopUpScroll(Clone)/ButtonOK"));
        Assert.Equal("ScrollPanel\n  QuestReward(Clone)\n    Icon\n      BaseIcon [reward_spina]\n    Name \"Spina\"\n    Num \"500\"\n", host.Run("show " + Rows));
        // At 20 frames the second row, the item with count 3, has appeared.
        host.Run("step 16");
        Assert.Contains("BaseIcon [item_90001]\n    Name \"Beast Fang\"\n    Num \"x3\"\n", host.Run("show " + Rows));
        // The skipped reward type does not restart the delay, so the next row follows a frame later.
        host.Run("step 49");
        // 69 frames in, all five rows are present. The skipped reward did not cost a full delay.
        Assert.Equal(5, popUp.MessageParent.Find("PopUpScroll(Clone)/ScrollPanel").childCount);
        Assert.Contains("Name \"EXP\"\n    Num \"1200\"\n  QuestReward(Clone)\n    Icon\n      BaseIcon [reward_exp]\n    Name \"Bonus EXP\"\n    Num \"300\"\n"
            + "  QuestReward(Clone)\n    Icon\n      BaseIcon [reward_orbshard]\n    Name \"Orb shards\"\n    Num \"x4\"\n", host.Run("show " + Rows));
        Assert.Null(GameHost.Find(Rows + "/UIButton(Clone)"));
        host.Run("step 23");
        // 23 frames after the last row the button appears at y -300, and the viewport area is 560
        // tall.
        Assert.Equal(new Vector3(0f, -300f, 0f), GameHost.Find(Rows + "/UIButton(Clone)").transform.localPosition);
        Assert.Equal(new Vector2(0f, 560f), popUp.MessageParent.GetComponentInChildren<UIIruna2Viewport>().AreaSize);
        // The answer stays 0 until the close button is tapped, and becomes 1 afterwards.
        Assert.Equal(0, popUp.MessageCheck());
        host.Run("click " + Rows + "/UIButton(Clone)");
        Assert.Equal(1, popUp.MessageCheck());
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void HoldingAnItemIconShowsItsDropInfo()
    {
        GameHost host = FoundationTests.Start();
        RewardPopUp(new RewardData { Type = 1, Value = 90001, Num = 1 }, new RewardData { Type = 0, Value = 10 });
        host.Run("step 30");
        GameObject item = GameHost.Find(Rows).transform.GetChild(0).Find("Icon").gameObject;
        GameObject gold = GameHost.Find(Rows).transform.GetChild(1).Find("Icon").gameObject;
        // Only the item reward's icon gets an 80 by 80 collider and a click handler; the gold icon
        // gets neither.
        Assert.Equal(new Vector3(80f, 80f, 0f), item.GetComponent<BoxCollider>().size);
        Assert.NotNull(item.GetComponent<UIItemIconClick>());
        Assert.Null(gold.GetComponent<UIItemIconClick>());
        Assert.Null(gold.GetComponent<BoxCollider>());

        // The click command returns no output. Holding the icon slides the drop info to x 0 within
        // 4 frames, and the touch's end moves it back out to x 800.
        Assert.Equal(string.Empty, host.Run("click " + Rows + "/QuestReward(Clone)/Icon"));
        host.Run("step 4");
        Assert.Contains("DropInfoText \"Dropped by wolves.\"", host.Run("show UIMainManager/DropInfoWindow"));
        Assert.Equal(Vector3.zero, GameHost.Find("UIMainManager/DropInfoWindow/MainView").transform.localPosition);
        host.Run("touch ended");
        host.Run("step 4");
        Assert.Equal(new Vector3(800f, 0f, 0f), GameHost.Find("UIMainManager/DropInfoWindow/MainView").transform.localPosition);
        // NGUI's release reaching the icon after the touch's end leaves the info hidden.
        UICamera.Press(item, false);
        // The late release leaves the drop info at x 800.
        host.Run("step 4");
        Assert.Equal(new Vector3(800f, 0f, 0f), GameHost.Find("UIMainManager/DropInfoWindow/MainView").transform.localPosition);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void StoreEntriesFromItem112000TakeClicksOnce()
    {
        GameHost host = FoundationTests.Start();
        GameObject list = new GameObject("StoreList");
        // The list panel is what attaches click handlers to its entries.
        list.AddComponent<UIListPanel>();
        GameObject[] entries = new GameObject[3];
        int[] ids = { 112000, 111999, 112500 };
        for (int i = 0; i < 3; i++)
        {
            entries[i] = new GameObject("Entry" + i);
            entries[i].transform.SetParent(list.transform);
            // Ids just at, below and above 112000; only the first two entries get colliders.
            entries[i].AddComponent<GeneralStoreListElement>().ItemId = ids[i];
            if (i < 2)
                entries[i].AddComponent<BoxCollider>();
        }
        host.Run("step 2");
        // Only the entry at 112000 that has a collider gets a handler, and exactly one even after
        // two frames. 111999 is below the threshold, and 112500 has no collider.
        Assert.Single(entries[0].GetComponents<UIListElementClick>());
        Assert.Null(entries[1].GetComponent<UIListElementClick>());
        Assert.Null(entries[2].GetComponent<UIListElementClick>());
    }

    private static UIPopBaseWindowTestButton TestPopUp(UIPopBaseWindowTestButton.PopBaseWindowState state)
    {
        // Instantiates the test window from PopUpTestView.Path under the main panel. It sets the
        // button's state and relabels the button to match.
        GameObject popUp = (GameObject)Object.Instantiate(Resources.Load(PopUpTestView.Path), GameHost.Find("UIMainManager/Camera/MainPanel").transform);
        UIPopBaseWindowTestButton button = popUp.transform.Find("TextPanel/Button").GetComponent<UIPopBaseWindowTestButton>();
        button.PopWindowState = state;
        button.ChangeButtonLabel();
        return button;
    }

    private const string Test = "UIMainManager/Camera/MainPanel/PopUpWindowBasePanel_test(Clone)";

    [Fact]
    public void AddButtonBuysAFavouriteWarpPoint()
    {
        GameHost host = FoundationTests.Start();
        TestPopUp(UIPopBaseWindowTestButton.PopBaseWindowState.Increase);
        Assert.Contains("Button\n      Label \"Add\"", host.Run("show " + Test));
        host.Run("click " + Test + "/TextPanel/Button");
        host.Run("step 2");
        Assert.Equal("PopUpWindowBasePanel_test(Clone)\n  TitleParent\n    UILabel \"\"\n  TextPanel\n    UILabel \"The warp point was added.\"\n    Button\n      Label \"OK\"\n", host.Run("show " + Test));
        // The purchase takes the orbs from 40 to 35 and the favourite warp points from 3 to 4.
        Assert.Equal(35, Singleton<OrbManager>.Instance.OrbNum);
        Assert.Contains("FavoriteWarpPoint \"Favourite warp points: 4\"", host.Run("show"));
        host.Run("click " + Test + "/TextPanel/Button");
        Assert.Null(GameHost.Find(Test));

        // Cancel closes the window at once, with no frame stepped.
        TestPopUp(UIPopBaseWindowTestButton.PopBaseWindowState.Cancel);
        Assert.Contains("Label \"Cancel\"", host.Run("show " + Test));
        host.Run("click " + Test + "/TextPanel/Button");
        Assert.Null(GameHost.Find(Test));

        // Make sends the player to the orb buy menu instead of closing.
        TestPopUp(UIPopBaseWindowTestButton.PopBaseWindowState.Make);
        Assert.Contains("Label \"Buy orbs\"", host.Run("show " + Test));
        host.Run("click " + Test + "/TextPanel/Button");
        Assert.Equal(UIActiveState.OrbBuyMenu, Singleton<UIMainManager>.Instance.ActiveState);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void RefusedWarpPointPurchaseShowsTheError()
    {
        // A copy of the sample account with only 2 orbs, so the purchase is refused.
        string account = System.IO.Path.GetTempFileName();
        System.IO.File.WriteAllText(account, System.IO.File.ReadAllText(System.IO.Path.Combine(System.AppContext.BaseDirectory, "account.json")).Replace("\"orbs\": 40", "\"orbs\": 2"));
        GameHost host = new GameHost(account);
        TestPopUp(UIPopBaseWindowTestButton.PopBaseWindowState.Increase);
        host.Run("click " + Test + "/TextPanel/Button");
        host.Run("step 2");
        Assert.Equal("PopUpWindowBasePanel_test(Clone)\n  TitleParent\n    UILabel \"Not enough orbs\"\n  TextPanel\n    UILabel \"You do not have enough orbs.\"\n    Button\n      Label \"OK\"\n", host.Run("show " + Test));
        // The refusal leaves both the orb count and the favourite count of 3 unchanged.
        Assert.Equal(2, Singleton<OrbManager>.Instance.OrbNum);
        Assert.Contains("FavoriteWarpPoint \"Favourite warp points: 3\"", host.Run("show"));
        host.Run("click " + Test + "/TextPanel/Button");
        Assert.Null(GameHost.Find(Test));
    }

    [Fact]
    public void DetailPanelShowsItemsAndPetsAndOpensFully()
    {
        GameHost host = FoundationTests.Start();
        host.Run("open UI/Menu/ItemInfo");
        UIItemInfo info = GameHost.Find("ItemInfo(Clone)").GetComponent<UIItemInfo>();
        Transform panel = info.transform;
        host.Run("step 2");
        // Before any selection the change button sits off-screen at x -800.
        Assert.Equal(new Vector3(-800f, 0f, 0f), panel.Find("ChangeButton").localPosition);

        // Item 60001 at level 1; its text matches the database tooltip checked above.
        info.selectItem(60001, 1);
        host.Run("step 3");
        string shown = host.Run("show ItemInfo(Clone)");
        Assert.Contains("ItemLabel \"Red Crista\"\n    ItemIcon\n      BaseIcon [item_60001]\n  ChangeButton\n    Icon [scrol_bar3_plas]\n    Label \"Details\"", shown);
        Assert.Contains("Text \"[ff8888]需要One-handed sword或Two-handed sword\\n", shown);
        Assert.Equal(new Vector3(0f, 245f, 0f), panel.Find("Top").localPosition);
        Assert.Equal(Vector3.zero, panel.Find("ChangeButton").localPosition);
        Assert.Equal(new Vector3(1f, 200f, 0f), panel.Find("Background").localScale);
        Assert.Equal(190, panel.Find("TextBar/Background").GetComponent<UISprite>().height);
        Assert.Equal(new Vector3(545f, 195f, 0f), panel.Find("TextBar").localPosition);
        Assert.Equal(new Vector3(0f, -190f, 0f), panel.Find("ScrollBottomBar").localPosition);
        Assert.Equal(new Vector3(-270f, 100f, 0f), panel.Find("TopObject").localPosition);
        Assert.Equal(new Vector3(3000f, 0f, 0f), panel.Find("ScrollCamera").localPosition);
        // The closed panel shows a scroll area 360 tall.
        Assert.Equal(new Vector2(0f, 360f), info.scrollView.AreaSize);

        // Opening the details raises Top from y 245 to 495 and the scroll area from 360 to 450.
        host.Run("click ItemInfo(Clone)/ChangeButton");
        host.Run("step 2");
        Assert.Contains("Icon [scrol_bar3_minus]\n    Label \"Close details\"", host.Run("show ItemInfo(Clone)"));
        Assert.Equal(new Vector3(0f, 495f, 0f), panel.Find("Top").localPosition);
        Assert.Equal(new Vector3(0f, 450f, 0f), panel.Find("ScrollCamera/TopLeft").localPosition);
        Assert.Equal(new Vector2(0f, 450f), info.scrollView.AreaSize);
        // The details are closed again, so the pet is shown on the closed layout.
        host.Run("click ItemInfo(Clone)/ChangeButton");
        host.Run("step 2");

        // The pet's text is shorter than the item's: its scroll area is the open panel's height.
        info.selectItem_pet(50010);
        host.Run("step 2");
        Assert.Contains("ItemLabel \"Little Fox\"\n    ItemIcon\n      BaseIcon [pet_50010]", host.Run("show ItemInfo(Clone)"));
        Assert.Contains("Text \"Storage: 2\\n[ffffff]STR +5[ffffff]\\n[ffffff]Critical +30[ffffff]\"", host.Run("show ItemInfo(Clone)"));
        // The area of 200 equals the Background's y scale in the closed layout.
        Assert.Equal(new Vector2(0f, 200f), info.scrollView.AreaSize);
        Assert.Empty(Engine.Errors);
    }
}
