/*
 * Drives the pet bag screen through a GameHost, clicking objects by hierarchy path, stepping
 * frames and reading labels back. Open parses the sample account.json, lets a test edit the JSON,
 * and writes it to a temp file with a unique name, so settings like box size, bag capacity, orbs
 * or limits apply only to that host. Slots and Commands reduce the screen to short strings, so one
 * assertion compares a whole page of slots or commands. The tests cover switching between the
 * pet's box and the own bags, paging, moving, sorting, deleting, locking, buying slots and
 * navigation, and each checks that Engine.Errors is empty.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json.Nodes;
using UnityEngine;
using Xunit;

public class PetBagTests
{
    private const string Bag = "UIMainManager/Camera/MainPanel/UIPetItemBag(Clone)/";
    private const string List = Bag + "UIItemPetList(Clone)/";
    /// <summary>
    /// The trailing '#' lets a number pick one of the same-named ItemButton clones. For example,
    /// Slot + "10" is the eleventh, which on bag B's ten-slot page is the '+' new-slot button.
    /// </summary>
    private const string Slot = List + "Buttons/ItemButton(Clone)#";
    private const string Window = Bag + "PopUpWindowBasePanel(Clone)/Window/";
    /// <summary>
    /// The first button in the popup's message area; tests click it to confirm or dismiss whichever
    /// popup is open.
    /// </summary>
    private const string Answer = Window + "MessageParent/UIButton(Clone)";

    /// <summary>
    /// Looked up through the singleton on every access instead of being cached in a field.
    /// </summary>
    private static ItemManager Items { get { return PlayerDataManager.GetPlayerDataManager().ItemManager; } }

    /// <summary>The pet bag screen on a copy of the sample account, which change (if any) alters.</summary>
    private static GameHost Open(Action<JsonNode> change = null)
    {
        // The file is parsed again on each call, so one test's change never reaches another test's
        // account.
        JsonNode account = JsonNode.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "account.json")));
        if (change != null)
            change(account);
        // A GUID in the name keeps repeated opens within one test from sharing a file.
        string path = Path.Combine(Path.GetTempPath(), "petbag-" + Guid.NewGuid() + ".json");
        File.WriteAllText(path, account.ToJsonString());
        GameHost host = new GameHost(path);
        host.Run("open PetBagView");
        host.Run("step 2");
        return host;
    }

    private static string Text(string path)
    {
        return GameHost.Find(path).GetComponent<UILabel>().text;
    }

    /// <summary>The shown slots: item id, "xN" for a count, "L" locked, "*" selected; "-" empty, "+" the new slot.</summary>
    private static string Slots()
    {
        List<string> slots = new List<string>();
        // Walks the button children in hierarchy order and skips inactive ones, so a hidden slot
        // leaves no token.
        foreach (Transform t in GameHost.Find(List + "Buttons").transform)
        {
            UIItemPanelButton b = t.GetComponent<UIItemPanelButton>();
            if (!t.gameObject.activeSelf)
                continue;
            // Token rules: the new-slot button is always '+', otherwise an empty slot is '-',
            // otherwise the item id. A count is added only above 1, then the lock and selection
            // marks, for example "90001x3*".
            string s = b.ItemButtonType == UIItemPanelButton.ItemButtonTypes.NewSlot ? "+" : b.ItemData == null ? "-" : b.ItemData.Id.ToString();
            if (b.ItemData != null && b.ItemData.Count > 1)
                s += "x" + b.ItemData.Count;
            // Selection is read from whether the Select child's sprite is enabled, that is, from
            // what is drawn.
            s += (b.IsLock ? "L" : "") + (t.Find("Select").GetComponent<UISprite>().enabled ? "*" : "");
            slots.Add(s);
        }
        return string.Join(" ", slots);
    }

    /// <summary>The command buttons shown: those that show does not mark away (their anchors slid in by 1000).</summary>
    private static string Commands(GameHost host)
    {
        // One step first, so anchors moved by the last click have settled before their state is
        // read.
        host.Run("step");
        List<string> shown = new List<string>();
        foreach (UIIruna2Anchor anchor in GameHost.Find(Bag).GetComponentsInChildren<UIIruna2Anchor>())
        {
            // An anchor named XAnchor counts only if it holds a child X. The "Button" suffix is
            // then dropped, so SortButtonAnchor gives "Sort".
            string name = anchor.name.Replace("Anchor", "");
            // Only the first line of the show output describes the button itself, and "(away)" at
            // its end marks a button slid off the screen.
            if (anchor.transform.Find(name) != null && !host.Show(Bag + anchor.name + "/" + name).Split('\n')[0].EndsWith("(away)"))
                shown.Add(name.Replace("Button", ""));
        }
        return string.Join(" ", shown);
    }

    /// <summary>
    /// Two steps by default. Callers pass more where the result appears later, such as 4 after
    /// answering a popup or 70 after buying a slot.
    /// </summary>
    private static void Click(GameHost host, string path, int steps = 2)
    {
        host.Run("click " + path);
        host.Run("step " + steps);
    }

    [Fact]
    public void OpenShowsTheCurrentPetsBoxAndTheToggleArrowsAndBagsChangeIt()
    {
        // The sample account opens on the first pet, with bag A of its box: ten slots, one item
        // locked, and only Sort and Select while nothing is chosen.
        GameHost host = Open();
        Assert.Equal("Little Fox", Text(Bag + "PetName"));
        Assert.Equal("Bag A", Text(List + "BagName"));
        Assert.Equal("90001x3 60001L 90002x2 - - - - - - -", Slots());
        // In the box view the list panel is dark green at half alpha. After switching to the own
        // bags, its alpha is expected to be about 127/255.
        Assert.Equal(new Color(0f, 64 / 255f, 0f, 0.5f), GameHost.Find(List + "ListPanel").GetComponent<UISprite>().color);
        Assert.Equal("Sort Select", Commands(host));
        Assert.Equal("Put in", Text(Bag + "PutInOutButton/Label"));
        Assert.Equal("B 1/10", Text(Bag + "BagIcon/Label"));

        // PutInOutButton switches between the pet's box and the own bags. Its label then offers
        // the reverse action, and Move's label becomes "Put in".
        Click(host, Bag + "PutInOutButton");
        Assert.Equal("Take out", Text(Bag + "PutInOutButton/Label"));
        Assert.Equal("Put in", Text(Bag + "MoveButtonAnchor/MoveButton/Label"));
        Assert.Equal("10001 30001 20002 40001 90001x12 60001 - - - - - - - - - - - - - -", Slots());
        Assert.DoesNotContain("(away)", host.Show(List + "Buttons"));
        Assert.Equal(127 / 255f, GameHost.Find(List + "ListPanel").GetComponent<UISprite>().color.a, 3);
        // Own bag B ends with the '+' button for buying a slot, and paging right from it wraps
        // back to bag A.
        Click(host, List + "RightButton");
        Assert.Equal("Bag B", Text(List + "BagName"));
        Assert.Equal("- 90002x5 - - - - - - - - +", Slots());
        Assert.Equal("A 6/20", Text(Bag + "BagIcon/Label"));
        Click(host, List + "RightButton");
        Assert.Equal("Bag A", Text(List + "BagName"));

        // Next pet, then the box: the second pet's box shows twenty slots. Two steps left wrap
        // past the first pet to the third, which shows no slot buttons.
        Click(host, Bag + "PetRightButton");
        Click(host, Bag + "PutInOutButton");
        Assert.Equal("Rock Turtle", Text(Bag + "PetName"));
        Assert.Equal("90001x7 - - - - - - - - - - - - - - - - - - -", Slots());
        Click(host, Bag + "PetLeftButton");
        Click(host, Bag + "PetLeftButton");
        Assert.Equal("Mossy Slime", Text(Bag + "PetName"));
        Assert.Equal("", Slots());
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void SelectionsOpenTheCommandPages()
    {
        GameHost host = Open();
        // Selecting an item shows the commands in pages, with "1 / 3" on the Change button. Each
        // press moves to the next page: Move Sort Change, then Sort Change Lock, then Delete
        // Change Select.
        Click(host, Slot + "1");
        Assert.Equal("Red Crista", Text(List + "Top/ItemLabel"));
        Assert.Equal("Move Sort Change", Commands(host));
        Assert.Equal("1 / 3", Text(Bag + "ChangeButtonAnchor/ChangeButton/Label"));
        // The list's own ChangeButton opens the details, which hide every command until the button
        // is pressed again.
        Click(host, List + "ChangeButton");
        Assert.Equal("Close details", Text(List + "ChangeButton/Label"));
        Assert.Equal("", Commands(host));
        Click(host, List + "ChangeButton");
        Assert.Equal("Move Sort Change", Commands(host));
        Click(host, Bag + "ChangeButtonAnchor/ChangeButton");
        Assert.Equal("Sort Change Lock", Commands(host));
        Assert.Equal("2 / 3", Text(Bag + "ChangeButtonAnchor/ChangeButton/Label"));
        Assert.Equal("Unlock", Text(Bag + "LockButtonAnchor/LockButton/Label"));
        Click(host, Bag + "ChangeButtonAnchor/ChangeButton");
        Assert.Equal("Delete Change Select", Commands(host));
        // With slot 0 chosen the lock label reads "Lock", where the locked 60001 gave "Unlock".
        // Clicking the same slot again clears the choice and returns to Sort Select.
        Click(host, Slot + "0");
        Assert.Equal("90001x3* 60001L 90002x2 - - - - - - -", Slots());
        Assert.Equal("Lock", Text(Bag + "LockButtonAnchor/LockButton/Label"));
        Click(host, Slot + "0");
        Assert.Equal("Sort Select", Commands(host));
        Assert.Equal("Choose an item", Text(List + "Top/ItemLabel"));

        // Select mode keeps several slots chosen at once: both carry '*', a chosen slot shows the
        // it_98 icon, and only Delete and Select remain.
        Click(host, Bag + "SelectButtonAnchor/SelectButton");
        Assert.Equal("Icon [selectbutton_0]\n", host.Run("show " + Bag + "SelectButtonAnchor/SelectButton/Icon"));
        Click(host, Slot + "0");
        Click(host, Slot + "2");
        Assert.Equal("90001x3* 60001L 90002x2* - - - - - - -", Slots());
        Assert.Contains("SelectIcon [it_98]", host.Run("show " + Slot + "2"));
        Assert.Equal("Delete Select", Commands(host));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void ItemsMoveIntoThePetsBoxAndBackOutAsTheServerSays()
    {
        GameHost host = Open();
        // Taking slot 0 out needs a confirm. After the answer and four steps the slot is empty and
        // item uuid 8 reports location 6.
        Click(host, Slot + "0");
        Click(host, Bag + "MoveButtonAnchor/MoveButton");
        Assert.Contains("\"Take Beast Fang out of the pet's box?\"", host.Run("show " + Window));
        Click(host, Answer, 4);
        Assert.Equal("- 60001L 90002x2 - - - - - - -", Slots());
        Assert.Equal(6, Items.GetItemDataFromUuid(8).Location);

        // In the own bags the taken stack fills the first free slot of bag A, at index 6.
        Click(host, Bag + "PutInOutButton");
        Assert.Equal("10001 30001 20002 40001 90001x12 60001 90001x3 - - - - - - - - - - - - -", Slots());
        Click(host, Slot + "2");
        Click(host, Bag + "MoveButtonAnchor/MoveButton");
        // Moving slot 2, the worn item in the delete test, is refused without any popup; the only
        // sign is the error sound as the last one played.
        Assert.Equal(SEId.Error, Singleton<SoundManager>.Instance.Played[Singleton<SoundManager>.Instance.Played.Count - 1]);
        Click(host, Slot + "3");
        Click(host, Bag + "MoveButtonAnchor/MoveButton");
        Assert.Contains("\"Put Traveller's Cape in the pet's box?\"", host.Run("show " + Window));
        Click(host, Answer, 4);
        Assert.Equal("10001 30001 20002 - 90001x12 60001 90001x3 - - - - - - - - - - - - -", Slots());
        // Four steps on the switch back show the item put in at the box's first free slot, slot 0.
        Click(host, Bag + "PutInOutButton", 4);
        Assert.Equal("40001 60001L 90002x2 - - - - - - -", Slots());
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void MoveHidesWhenTheOtherSideIsFullAndTakingOutFindsAnotherBag()
    {
        // Both sides full: the box is cut to the three items it holds, and bag capacity is set to
        // 7, the number of items in own bags A and B together. So Move is missing on either side.
        GameHost host = Open(a =>
        {
            a["pets"][0]["storage"] = 3;
            a["bagCapacity"] = 7;
        });
        Click(host, Slot + "0");
        Assert.Equal("Sort Change", Commands(host));
        Click(host, Bag + "PutInOutButton");
        Click(host, Slot + "3");
        Assert.Equal("Sort Change", Commands(host));
        Assert.Empty(Engine.Errors);

        // A 25-slot box with its locked item at location 20 leaves the box's bag B five slots.
        // Taking out the stack shown there is still expected to reach location 6.
        host = Open(a =>
        {
            a["pets"][0]["storage"] = 25;
            a["petStorage"]["1"][0]["location"] = 20;
            a["bagCapacity"] = 22;
            a["items"].AsArray().Add(JsonNode.Parse("{ \"uuid\": 20, \"id\": 90001, \"location\": 20, \"count\": 1 }"));
        });
        Click(host, List + "RightButton");
        Assert.Equal("90001x3 - - - -", Slots());
        Click(host, Slot + "0");
        Click(host, Bag + "MoveButtonAnchor/MoveButton");
        Click(host, Answer, 4);
        Assert.Equal(6, Items.GetItemDataFromUuid(8).Location);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void SortOrdersTheTickedOwnBagsAndThePetsBox()
    {
        // Moving the locked item to location 20 leaves a gap at the start of bag A, and the box's
        // bag B (slots 21 to 25) holds one item.
        GameHost host = Open(a =>
        {
            a["pets"][0]["storage"] = 25;
            a["petStorage"]["1"][0]["location"] = 20;
        });
        Assert.Equal("- 60001L 90002x2 - - - - - - - - - - - - - - - - -", Slots());
        Click(host, Bag + "SortButtonAnchor/SortButton");
        // Each checkbox shows a bag's letter with filled and total slots. Confirming as shown
        // closes the gap in bag A.
        Assert.Contains("SortCheckBox(Clone) \"A\\n2 / 20\"", host.Run("show " + Window));
        Assert.Contains("SortCheckBox(Clone) \"B\\n1 / 5\"", host.Run("show " + Window));
        Click(host, Answer, 4);
        Assert.Equal("60001L 90002x2 - - - - - - - - - - - - - - - - - -", Slots());

        Click(host, Bag + "PutInOutButton");
        Click(host, Bag + "SortButtonAnchor/SortButton");
        // With the B checkbox clicked, sorting the own bags orders bag A by id and puts uuid 7 at
        // location 21. Clicking the A checkbox on the next sort sends it to 20.
        Assert.Contains("SortCheckBox(Clone) \"B\\n1 / 10\"", host.Run("show " + Window));
        Click(host, Window + "MessageParent/SortCheckBox(Clone)#1");
        Click(host, Answer, 4);
        Assert.Equal("10001 20002 30001 40001 60001 90001x12 - - - - - - - - - - - - - -", Slots());
        Assert.Equal(21, Items.GetItemDataFromUuid(7).Location);
        Click(host, Bag + "SortButtonAnchor/SortButton");
        Click(host, Window + "MessageParent/SortCheckBox(Clone)");
        Click(host, Answer, 4);
        Assert.Equal(20, Items.GetItemDataFromUuid(7).Location);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void DeleteRemovesOneOrSeveralItemsAndRefusesWornUndeletableAndLockedOnes()
    {
        GameHost host = Open();
        Click(host, Slot + "0");
        Click(host, Bag + "DeleteButtonAnchor/DeleteButton");
        // A single deletion names the item with its count, and confirming empties the slot.
        Assert.Contains("\"Beast Fang x3\"", host.Run("show " + Window));
        Click(host, Answer, 4);
        Assert.Equal("- 60001L 90002x2 - - - - - - -", Slots());
        // A locked item, a worn item (own bag A, slot 2) and an undeletable one (own bag B, slot
        // 1) are each refused with their own message. Answer only dismisses the message, so the
        // default two steps are enough.
        Click(host, Slot + "1");
        Click(host, Bag + "DeleteButtonAnchor/DeleteButton");
        Assert.Contains("\"Red Crista is locked.\"", host.Run("show " + Window));
        Click(host, Answer);

        Click(host, Bag + "PutInOutButton");
        Click(host, Slot + "2");
        Click(host, Bag + "DeleteButtonAnchor/DeleteButton");
        Assert.Contains("\"An equipped item cannot be deleted.\"", host.Run("show " + Window));
        Click(host, Answer);
        Click(host, List + "RightButton");
        Click(host, Slot + "1");
        Click(host, Bag + "DeleteButtonAnchor/DeleteButton");
        Assert.Contains("\"Dragon Scale cannot be deleted.\"", host.Run("show " + Window));
        Click(host, Answer);
        Click(host, List + "RightButton");
        // Paging right wraps back to bag A. In select mode both chosen items are deleted after one
        // generic prompt, leaving slots 3 and 5 empty.
        Click(host, Bag + "SelectButtonAnchor/SelectButton");
        Click(host, Slot + "3");
        Click(host, Slot + "5");
        Click(host, Bag + "DeleteButtonAnchor/DeleteButton");
        Assert.Contains("\"Delete items.\"", host.Run("show " + Window));
        Click(host, Answer, 4);
        Assert.Equal("10001 30001 20002 - 90001x12 - - - - - - - - - - - - - - -", Slots());
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void PagingPassesOverBagsWithNoSlot()
    {
        // A 20-slot box fits in bag A, so paging right stays on A. Capacity 39 leaves own bag B
        // nineteen slots plus '+', and paging right from B returns to A.
        GameHost host = Open(a =>
        {
            a["pets"][0]["storage"] = 20;
            a["bagCapacity"] = 39;
        });
        Click(host, List + "RightButton");
        Assert.Equal("Bag A", Text(List + "BagName"));
        Assert.Equal("90001x3 60001L 90002x2 - - - - - - - - - - - - - - - - -", Slots());
        Click(host, Bag + "PutInOutButton");
        Click(host, List + "RightButton");
        Assert.Equal("- 90002x5 - - - - - - - - - - - - - - - - - +", Slots());
        Click(host, List + "RightButton");
        Assert.Equal("Bag A", Text(List + "BagName"));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void LockAndUnlockGoThroughTheServer()
    {
        GameHost host = Open();
        Click(host, Slot + "1");
        Click(host, Bag + "ChangeButtonAnchor/ChangeButton");
        // Page two holds Lock. The slot's 'L' mark changes only after the confirm and four steps.
        Click(host, Bag + "LockButtonAnchor/LockButton");
        Assert.Contains("\"Unlock Red Crista?\"", host.Run("show " + Window));
        Click(host, Answer, 4);
        Assert.Equal("90001x3 60001 90002x2 - - - - - - -", Slots());
        Click(host, Slot + "0");
        Click(host, Bag + "LockButtonAnchor/LockButton");
        Assert.Contains("\"Lock Beast Fang?\"", host.Run("show " + Window));
        Click(host, Answer, 4);
        // Going to the own bags and back (four steps on the return) rebuilds the box, which still
        // shows the new lock. The ItemChangeFlag is then expected to be clear.
        Click(host, Bag + "PutInOutButton");
        Click(host, Bag + "PutInOutButton", 4);
        Assert.Equal("90001x3L 60001 90002x2 - - - - - - -", Slots());
        Assert.False(Items.CheckConnectFlag(ItemManager.ItemConnectFlag.ItemChangeFlag));
        Assert.Empty(Engine.Errors);
    }

    /// <summary>Presses the new slot of bag B and chooses to buy it (or the orb shop); returns the price popup.</summary>
    private static string BuySlot(GameHost host, string choice = "BuySlotButton")
    {
        // Own bags, then bag B, then its '+' button at index 10. The choice names the clone button
        // to press in the popup that follows, and the message area shown after it is returned.
        Click(host, Bag + "PutInOutButton");
        Click(host, List + "RightButton");
        Click(host, Slot + "10");
        Click(host, Window + "MessageParent/" + choice + "(Clone)", 3);
        return host.Run("show " + Window + "MessageParent");
    }

    [Fact]
    public void ABagSlotIsBoughtWithOrbsOrSendsToTheOrbShop()
    {
        GameHost host = Open();
        // With 40 orbs and a price of 10, buying raises BagCapacity from 30 (bag A's 20 plus bag
        // B's 10) to 31, so bag B has eleven slots before the '+'.
        Assert.Contains("\"Add a bag slot for 10 orbs?\\nYou have 40 orbs.\"", BuySlot(host));
        Click(host, Answer, 70);
        Assert.Contains("\"A bag slot was added.\"", host.Run("show " + Window));
        Click(host, Answer);
        Assert.Equal(31, Items.BagCapacity);
        Assert.Equal("- 90002x5 - - - - - - - - - +", Slots());

        Assert.Empty(Engine.Errors);
        // With 5 orbs, below the price of 10, the popup offers "Buy orbs" and Answer opens the orb
        // shop. Choosing BuyOrbButton goes there directly.
        host = Open(a => a["orbs"] = 5);
        Assert.Contains("Label \"Buy orbs\"", BuySlot(host));
        Click(host, Answer);
        Assert.Equal(UIActiveState.OrbBuyMenu, Singleton<UIMainManager>.Instance.ActiveState);
        Assert.Empty(Engine.Errors);
        host = Open();
        BuySlot(host, "BuyOrbButton");
        Assert.Equal(UIActiveState.OrbBuyMenu, Singleton<UIMainManager>.Instance.ActiveState);

        Assert.Empty(Engine.Errors);
        // Without an ItemSlot price no slot can be bought, and the capacity stays 30.
        host = Open(a => a["servicePrices"].AsObject().Remove("ItemSlot"));
        Assert.Contains("\"The bag has the most slots it can have.\"", BuySlot(host));
        Click(host, Answer);
        Assert.Equal(30, Items.BagCapacity);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void BackFirstCancelsAPopUpThenReturnsToThePetScreenAndCloseGoesToTheField()
    {
        GameHost host = Open();
        Click(host, Bag + "SortButtonAnchor/SortButton");
        // Back with a popup open only closes it (its window scale goes to zero) and stays on the
        // bag view. A second back returns to the pet menu and removes the bag screen.
        Click(host, "UIMainManager/Camera/MainPanel/LeftTopButton", 4);
        Assert.Equal(UIActiveState.PetBagView, Singleton<UIMainManager>.Instance.ActiveState);
        Assert.Equal(Vector3.zero, GameHost.Find(Window).transform.localScale);
        Click(host, "UIMainManager/Camera/MainPanel/LeftTopButton");
        Assert.Equal(UIActiveState.PetMenu, Singleton<UIMainManager>.Instance.ActiveState);
        Assert.Null(GameHost.Find(Bag));
        host.Run("open PetBagView");
        Click(host, "UIMainManager/Camera/MainPanel/RightTopButton");
        Assert.Equal(UIActiveState.MainGame, Singleton<UIMainManager>.Instance.ActiveState);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void APetNotListedInPetStorageHasAnEmptyBoxAndEndsTheWait()
    {
        // The third pet's petStorage entry is removed. Its box must come up empty, with the
        // storage wait flag off and no loading model left.
        GameHost host = Open(a => a["petStorage"].AsObject().Remove("3"));
        Click(host, Bag + "PutInOutButton");
        Click(host, Bag + "PetRightButton");
        Click(host, Bag + "PutInOutButton");
        Assert.Equal("Rock Turtle", Text(Bag + "PetName"));
        Assert.Equal("90001x7 - - - - - - - - - - - - - - - - - - -", Slots());
        Click(host, Bag + "PutInOutButton");
        Click(host, Bag + "PetRightButton");
        Click(host, Bag + "PutInOutButton", 12);
        Assert.Equal("", Slots());
        Assert.False(UIPetItemBagManager.Instance.m_bConnectStorage);
        Assert.Null(GameHost.Find(Bag + "LoadingModel"));
        Click(host, Bag + "SortButtonAnchor/SortButton");
        Click(host, Answer, 4);
        // Afterwards Move is missing for slot 3 of the own bags, since the third pet's box has no
        // slots. Paging left still shows the second pet's box as before.
        Click(host, Bag + "PutInOutButton");
        Click(host, Slot + "3");
        Assert.Equal("Sort Change", Commands(host));
        Click(host, Bag + "PutInOutButton");
        Click(host, Bag + "PetLeftButton");
        Assert.Equal("90001x7 - - - - - - - - - - - - - - - - - - -", Slots());
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void ARefreshUnderTheDeletePopUpAndALockedShopLeaveTheScreenUsable()
    {
        GameHost host = Open();
        Click(host, Slot + "0");
        Click(host, Bag + "DeleteButtonAnchor/DeleteButton");
        // A nonzero ItemDelayTime for four steps runs a refresh while the delete prompt is open.
        // The confirm afterwards must leave all slots as they were.
        PlayerDataManager.GetPlayerDataManager().ItemDelayTime = 0.1f;
        host.Run("step 4");
        PlayerDataManager.GetPlayerDataManager().ItemDelayTime = 0f;
        Click(host, Answer, 4);
        Assert.Equal("90001x3 60001L 90002x2 - - - - - - -", Slots());
        Assert.Empty(Engine.Errors);

        Assert.Empty(Engine.Errors);
        // With the Shop limit, buying shows the lock notice on the main manager's popup, keeps all
        // 40 orbs, and slots still respond to clicks.
        host = Open(a => a["limits"].AsArray().Add("Shop"));
        BuySlot(host);
        Click(host, Answer, 70);
        Assert.Contains("\"This function is locked for now.\"", host.Run("show UIMainManager/PopUpWindowBasePanel(Clone)"));
        Assert.Equal(40, Singleton<OrbManager>.Instance.OrbNum);
        Click(host, Slot + "1");
        Assert.Equal("Dragon Scale", Text(List + "Top/ItemLabel"));
        Assert.Empty(Engine.Errors);
    }
}
