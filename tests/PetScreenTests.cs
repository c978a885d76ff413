/*
 * Drives the pet menu through GameHost and checks it mostly through the text dumps of its show
 * command. These dumps indent each object under its parent, quote label text, bracket sprite names
 * and mark some objects "(off)". Open starts from the sample account, or from a temp account
 * holding the given JSON. Select and Release wrap the click and step sequences the tests repeat.
 * The tests cover the list and details, battle and recall, release with its popups and refusals,
 * the player model, navigation, the UIPetDel dialog and the orb shop pet button, and each checks
 * that Engine.Errors is empty.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

public class PetScreenTests
{
    private const string Menu = "UIMainManager/Camera/MainPanel/PetMenu(Clone)";
    private const string List = Menu + "/UIItemList/PetListPanel/MainView";
    private const string Rows = List + "/PetList/ScrollPanel/";
    private const string Details = Menu + "/UIItemList/PetListPanel/PropertyPanel";
    private const string Window = Menu + "/PopUpWindowBasePanel(Clone)/Window";
    private const string Answer = Window + "/MessageParent/UIButton(Clone)";

    private static PlayerDataManager Player { get { return PlayerDataManager.GetPlayerDataManager(); } }

    /// <summary>The pet screen on the sample account, or on a temporary account file of that JSON.</summary>
    private static GameHost Open(string account = null)
    {
        // The sample host is always started first. When JSON is given, a second host on a uniquely
        // named temp file replaces it, and that file holds exactly the given text, not a merge
        // with the sample.
        GameHost host = FoundationTests.Start();
        if (account != null)
        {
            string path = Path.Combine(Path.GetTempPath(), "pets-" + Guid.NewGuid() + ".json");
            File.WriteAllText(path, account);
            host = new GameHost(path);
        }
        host.Run("open PetMenu");
        host.Run("step 3");
        return host;
    }

    private static string Select(GameHost host, string pet)
    {
        // Ten steps after the click, the returned dump of the button bar shows which commands the
        // selected pet allows.
        host.Run("click " + Rows + pet);
        host.Run("step 10");
        return host.Run("show " + List + "/Button");
    }

    /// <summary>Releases the selected pet: confirm, check list, the wait counted out; the reply and the result popup.</summary>
    private static string Release(GameHost host)
    {
        // The first Answer accepts the confirm and the second accepts the check list. The 72 steps
        // cover the counted wait before the result popup's message area is read.
        host.Run("click " + List + "/Button/ReleaseButton");
        host.Run("step 2");
        host.Run("click " + Answer);
        host.Run("step 2");
        host.Run("click " + Answer);
        host.Run("step 72");
        return host.Run("show " + Window + "/MessageParent");
    }

    private static Vector3 Position(string path)
    {
        return GameHost.Find(path).transform.localPosition;
    }

    [Fact]
    public void ListShowsThePetsAndASelectionShowsItsDetails()
    {
        GameHost host = Open();
        Assert.Contains("50010\n    Background [option_button5]\n    Name \"Little Fox\"\n    Text \"In battle\"\n    SubText \"\"\n"
            + "  50800\n    Background [option_button5]\n    Name \"Rock Turtle\"\n    Text \"\"\n    SubText \"\"\n"
            + "  50020\n    Background [option_button5]\n    Name \"Mossy Slime\"\n    Text \"\"\n    SubText \"New\"\n  AddPetButton(Clone)\n", host.Run("show " + Rows));
        // Rows sit 100 apart: with three pets the add button is at y -350, and after a release it
        // is at -250.
        Assert.Equal(new Vector3(60f, -350f, 0f), Position(Rows + "AddPetButton(Clone)"));
        Assert.NotNull(GameHost.Find(List + "/PetView/Pet_Preview_500"));
        Assert.Contains("SetButton (off)", host.Run("show " + List + "/Button"));

        // A pet not in battle offers "Send to battle" with Release enabled. Its row slides in to x
        // 90, its "New" subtext clears, and its Flag becomes 1.
        Assert.Equal("Button\n  SetButton\n    Label \"Send to battle\"\n  BagButton\n  ReleaseButton\n", Select(host, "50020"));
        Assert.Equal(new Vector3(90f, -250f, 0f), Position(Rows + "50020"));
        Assert.Contains("ItemLabel \"Mossy Slime\"", host.Run("show " + Details));
        Assert.Contains("SubText \"\"", host.Run("show " + Rows + "50020"));
        Assert.Equal(1, Player.GetPetDataByPetIndex(3).Flag);

        // The pet in battle offers "Recall" with Release off, and the row selected before slides
        // back to x 160.
        Assert.Equal("Button\n  SetButton\n    Label \"Recall\"\n  BagButton\n  ReleaseButton (off)\n", Select(host, "50010"));
        Assert.Equal(new Vector3(160f, -250f, 0f), Position(Rows + "50020"));
        Assert.Contains("TextList \"Storage: 10\\n", host.Run("show " + Details));
        Assert.NotNull(GameHost.Find(List + "/PetView/Pet_Preview_500"));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void AClickWhileARowSlidesHidesTheWindowPanelAgain()
    {
        GameHost host = Open();
        // After five steps the first row is still sliding. The second click must remove the
        // WindowPanel while the details still show the first pet.
        host.Run("click " + Rows + "50800");
        host.Run("step 5");
        host.Run("click " + Rows + "50020");
        Assert.Null(GameHost.Find(List + "/WindowPanel"));
        Assert.Contains("ItemLabel \"Rock Turtle\"", host.Run("show " + Details));
    }

    [Fact]
    public void DetailsPanelCyclesAndScrollsOverALongText()
    {
        GameHost host = Open();
        // A large font pushes the text past the 300-high viewport, so the scrolling can be
        // checked.
        GameHost.Find(Details + "/TextList").GetComponent<UILabel>().fontSize = 150;
        Select(host, "50800");
        UIIruna2Viewport text = GameHost.Find(Details + "/TextCamera").GetComponent<UIIruna2Viewport>();
        Assert.Equal(new Vector2(0f, 300f), text.AreaSize);
        // Each press changes the background height, icon and label together: details open at 450,
        // then closed at 0, then the 200 state. The text ends at y 200.
        string[] expected = { "450 [scrol_bar3_minus] Close details", "0 [scrol_bar3_plas] Details", "200 [scrol_bar3_plas] Details" };
        foreach (string state in expected)
        {
            host.Run("click " + Details + "/ChangeButton");
            host.Run("step 3");
            string shown = host.Run("show " + Details + "/ChangeButton");
            // Takes the last quoted string in the dump as the label. The backward search starts
            // three characters from the end, which skips the closing quote and the newline.
            string label = shown.Substring(shown.LastIndexOf('"', shown.Length - 3) + 1).TrimEnd('\n', '"');
            Assert.Equal(state, GameHost.Find(Details + "/Background").transform.localScale.y + " [" + GameHost.Find(Details + "/ChangeButton/Icon").GetComponent<UISprite>().spriteName + "] " + label);
        }
        Assert.Equal(200f, text.topLeft.localPosition.y);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void SendToBattleAndRecallMoveTheLabelTheFieldPetTheBonusAndTheFlags()
    {
        GameHost host = Open();
        Select(host, "50800");
        // Sending to battle moves "In battle" to this row, adds the field pet object, sets Flag 2
        // and the bonus entry {2: 10}, and clears the previous pet's text.
        host.Run("click " + List + "/Button/SetButton");
        host.Run("step 3");
        Assert.Equal("Button\n  SetButton\n    Label \"Recall\"\n  BagButton\n  ReleaseButton (off)\n", host.Run("show " + List + "/Button"));
        Assert.Contains("Text \"In battle\"", host.Run("show " + Rows + "50800"));
        Assert.Contains("Text \"\"", host.Run("show " + Rows + "50010"));
        Assert.NotNull(GameHost.Find("Pet_50800"));
        Assert.Equal(2, Player.GetPetDataByPetIndex(2).Flag);
        Assert.Equal(new Dictionary<int, int> { { 2, 10 } }, Player.PlayerStatus.BonusParameters);

        // While a battle is active the set button turns off and a notice appears, and one step is
        // enough for both.
        Player.PlayerActionManager.BattleManager.IsBattleActive = true;
        host.Run("step");
        Assert.Contains("SetButton (off)", host.Run("show " + List + "/Button"));
        Assert.Contains("ChangeLabel \"This cannot be changed during a battle.\"", host.Run("show " + List));
        Player.PlayerActionManager.BattleManager.IsBattleActive = false;
        host.Run("step");

        // Recall undoes this: the field pet goes, Flag returns to 1 and no pet bonus remains.
        host.Run("click " + List + "/Button/SetButton");
        host.Run("step 3");
        Assert.Equal("Button\n  SetButton\n    Label \"Send to battle\"\n  BagButton\n  ReleaseButton\n", host.Run("show " + List + "/Button"));
        Assert.Contains("Text \"\"", host.Run("show " + Rows + "50800"));
        Assert.Null(GameHost.Find("Pet_50800"));
        Assert.Equal(1, Player.GetPetDataByPetIndex(2).Flag);
        Assert.Empty(Player.PlayerStatus.PetBonus);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void ReleaseRemovesTheRowAndShowsTheRewardsARefusalShowsTheError()
    {
        GameHost host = Open();
        Select(host, "50800");
        // The reward text runs its entries together as the label formats them. Afterwards the rows
        // close up by 100 and the details return to "Choose a pet".
        Assert.Equal("MessageParent\n  UILabel(Clone) \"Rock Turtle was recycled. You got Spina   5,000sSmithing Ore   x3EXP   1,200Metal   40pt.\"\n"
            + "  UIButton(Clone)\n    Background [flex_butt01]\n    Label \"OK\"\n", Release(host));
        Assert.Null(GameHost.Find(Rows + "50800"));
        Assert.Equal(new Vector3(160f, -150f, 0f), Position(Rows + "50020"));
        Assert.Equal(new Vector3(60f, -250f, 0f), Position(Rows + "AddPetButton(Clone)"));
        Assert.Null(Player.GetPetDataByPetIndex(2));
        Assert.Contains("ItemLabel \"Choose a pet\"", host.Run("show " + Details));
        host.Run("click " + Answer);
        host.Run("step 2");
        Assert.Null(GameHost.Find(Window));
        Assert.Contains("SetButton (off)", host.Run("show " + List + "/Button"));

        Select(host, "50020");
        // The third pet's release is refused on the sample account, and its row and data both
        // remain.
        Assert.Contains("\"The recycling failed.\"", Release(host));
        Assert.NotNull(GameHost.Find(Rows + "50020"));
        Assert.NotNull(Player.GetPetDataByPetIndex(3));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void BackingOutOfThePopupsRestoresTheScreen()
    {
        GameHost host = Open();
        Camera listCamera = GameHost.Find(List + "/PetList/ScrollCamera").GetComponent<Camera>();
        Select(host, "50800");
        host.Run("click " + List + "/Button/ReleaseButton");
        host.Run("step 2");
        // While the confirm is open the list camera drops from depth 6 to 4 and rows cannot be
        // clicked. Backing out restores depth 6 and the buttons.
        Assert.Equal(4f, listCamera.depth);
        Assert.Equal("cannot be clicked: " + Rows + "50020\n", host.Run("click " + Rows + "50020"));
        host.Run("click UIMainManager/Camera/MainPanel/LeftTopButton");
        host.Run("step 2");
        Assert.Null(GameHost.Find(Window));
        Assert.Equal(6f, listCamera.depth);
        Assert.Equal("Button\n  SetButton\n    Label \"Send to battle\"\n  BagButton\n  ReleaseButton\n", host.Run("show " + List + "/Button"));
        Assert.Equal(UIActiveState.PetMenu, Singleton<UIMainManager>.Instance.ActiveState);

        // Backed out of the wait: the cancel notice, then the screen back and the pet kept.
        host.Run("click " + List + "/Button/ReleaseButton");
        host.Run("step 2");
        host.Run("click " + Answer);
        host.Run("step 2");
        host.Run("click " + Answer);
        // Eight steps stop part of the way through the wait that Release covers with 72.
        host.Run("step 8");
        host.Run("click UIMainManager/Camera/MainPanel/LeftTopButton");
        host.Run("step 2");
        Assert.Contains("\"The recycling was cancelled.\"", host.Run("show " + Window));
        host.Run("click " + Answer);
        host.Run("step 2");
        Assert.Contains("ReleaseButton\n", host.Run("show " + List + "/Button"));
        Assert.NotNull(Player.GetPetDataByPetIndex(2));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void TheRecycleLimitAndTheGoldLimitStopTheReleaseWithTheirMessages()
    {
        // A one-pet account with a reward list. Each use prepends its opening brace and one more
        // field.
        const string Pet = "\"pets\": [ { \"index\": 2, \"id\": 50800, \"model\": 11, \"flag\": 1 } ], \"petRewards\": { \"2\": [ { \"type\": 0, \"value\": 10, \"num\": 1 } ] } }";
        GameHost host = Open("{ \"limits\": [\"PetRecycle\"], " + Pet);
        Select(host, "50800");
        Release(host);
        // The PetRecycle limit shows its notice on the main manager's popup, not the menu's, and
        // the pet is kept.
        Assert.Contains("\"This function is locked for now.\"", host.Run("show UIMainManager/PopUpWindowBasePanel(Clone)"));
        Assert.NotNull(Player.GetPetDataByPetIndex(2));
        Assert.Contains("ReleaseButton\n", host.Run("show " + List + "/Button"));
        Assert.Empty(Engine.Errors);

        // At 2,100,000,000 gold the notice's OK ends the release too.
        host = Open("{ \"gold\": 2100000000, " + Pet);
        Select(host, "50800");
        Assert.Contains("\"You cannot hold more gold.\"", Release(host));
        host.Run("click " + Answer);
        host.Run("step 72");
        Assert.Null(GameHost.Find(Window));
        Assert.NotNull(Player.GetPetDataByPetIndex(2));
        Assert.Contains("ReleaseButton\n", host.Run("show " + List + "/Button"));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void PlayerViewWearsTheEquipmentTogglesItsMotionsAndSlides()
    {
        GameHost host = Open();
        // The model wears the account's face, hair, weapon, sub-weapon and body, at scale 360 and
        // 600 below the origin.
        Assert.Equal("ModelParent\n  Model {1}\n    Face 2\n    Hair 3\n    Weapon 101 (0,0,0)\n    SubWeapon 301 (0,0,0)\n    Body 2/0 (0,0,0)\n", host.Run("show " + Menu + "/PlayerView/ModelParent"));
        Assert.Equal(new Vector3(0f, -600f, 0f), Position(Menu + "/PlayerView/ModelParent"));
        Assert.Equal(Vector3.one * 360f, GameHost.Find(Menu + "/PlayerView/ModelParent").transform.localScale);
        Animation motion = GameHost.Find(Menu + "/PlayerView/ModelParent/Model").GetComponent<Animation>();
        // Two pairs of motions: a click starts the first of a pair, and 17 steps later the second
        // is playing. The next click starts the other pair.
        string[] expected = { "202", "200", "203", "1" };
        for (int i = 0; i < expected.Length; i += 2)
        {
            host.Run("click " + Menu + "/PlayerView/AnimationButton");
            host.Run("step");
            Assert.Equal(expected[i], motion.Playing);
            host.Run("step 17");
            Assert.Equal(expected[i + 1], motion.Playing);
        }

        UIPetItemPanel panel = GameHost.Find(Menu + "/PlayerView").GetComponent<UIPetItemPanel>();
        // Close slides the panel 800 to the left and Open brings it back to the origin, each
        // within three steps.
        panel.Close();
        host.Run("step 3");
        Assert.Equal(new Vector3(-800f, 0f, 0f), Position(Menu + "/PlayerView"));
        panel.Open();
        host.Run("step 3");
        Assert.Equal(Vector3.zero, Position(Menu + "/PlayerView"));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void NavigationGoesBackCloseBagAndShop()
    {
        GameHost host = Open();
        UIMainManager ui = Singleton<UIMainManager>.Instance;
        // Back returns to the screen the menu was opened from: the player menu here, and the item
        // menu when opened from it.
        host.Run("click UIMainManager/Camera/MainPanel/LeftTopButton");
        Assert.Equal(UIActiveState.PlayerMenu, ui.ActiveState);
        host.Run("open ItemMenu");
        host.Run("open PetMenu");
        host.Run("step 2");
        host.Run("click UIMainManager/Camera/MainPanel/LeftTopButton");
        Assert.Equal(UIActiveState.ItemMenu, ui.ActiveState);
        host.Run("open PetMenu");
        host.Run("click UIMainManager/Camera/MainPanel/RightTopButton");
        Assert.Equal(UIActiveState.MainGame, ui.ActiveState);
        host.Run("open PetMenu");
        host.Run("step 4");
        // The add-pet row opens the orb shop. Bag opens the bag view for the selected pet, and one
        // step later the menu is gone.
        host.Run("click " + Rows + "AddPetButton(Clone)");
        Assert.Equal(UIActiveState.OrbBuyMenu, ui.ActiveState);
        host.Run("open PetMenu");
        host.Run("step 2");
        Select(host, "50800");
        host.Run("click " + List + "/Button/BagButton");
        Assert.Equal(UIActiveState.PetBagView, ui.ActiveState);
        host.Run("step");
        Assert.Null(GameHost.Find(Menu));
        Assert.Empty(Engine.Errors);
    }

    /// <summary>
    /// These paths start at the dialog's own popup, not under the pet menu.
    /// </summary>
    private const string DelWindow = "PopUpWindowBasePanel(Clone)/Window";
    private const string DelAnswer = DelWindow + "/MessageParent/UIButton(Clone)";

    /// <summary>The UIPetDel dialog opened over the pet screen, its row standing for Smithing Ore of pet 2: asks, then the check list.</summary>
    private static UIOptionButton PetDel(GameHost host, out UIPetDelManager dialog)
    {
        // Renames the dialog's row to 25001 and sets it up as Smithing Ore of pet index 2, then
        // starts a recycle on it. Two steps bring up the confirm.
        host.Run("open " + PetMenuView.PetDelPath);
        GameObject row = GameHost.Find("UIPetDel(Clone)/Row");
        row.name = "25001";
        row.GetComponent<UIOptionButton>().Initialize("Smithing Ore", "", "", 2);
        dialog = GameHost.Find("UIPetDel(Clone)").GetComponent<UIPetDelManager>();
        dialog.PetRecycle(row.GetComponent<UIOptionButton>());
        host.Run("step 2");
        return row.GetComponent<UIOptionButton>();
    }

    [Fact]
    public void PetDelDialogRunsToTheRewardsAndBacksOutUnlocked()
    {
        GameHost host = Open();
        Select(host, "50800");
        Release(host);
        host.Run("click " + Answer);
        UIPetDelManager dialog;
        UIOptionButton row = PetDel(host, out dialog);
        Assert.Contains("SetButton (off)", host.Run("show UIPetDel(Clone)"));
        // MessageAction(2) is used here to back out of the popup, after which nothing in the
        // dialog is off.
        GameHost.Find("PopUpWindowBasePanel(Clone)").GetComponent<UIPopBaseWindow>().MessageAction(2);
        host.Run("step 4");
        Assert.DoesNotContain("(off)", host.Run("show UIPetDel(Clone)"));

        // A full run on the same row: confirm, check list and 72 steps, then OK on the rewards
        // leaves the dialog enabled.
        dialog.PetRecycle(row);
        host.Run("step 2");
        host.Run("click " + DelAnswer);
        host.Run("step 2");
        host.Run("click " + DelAnswer);
        host.Run("step 72");
        Assert.Contains("\"Smithing Ore was recycled. You got Spina   5,000s", host.Run("show " + DelWindow));
        host.Run("click " + DelAnswer);
        host.Run("step 2");
        Assert.DoesNotContain("(off)", host.Run("show UIPetDel(Clone)"));
        Assert.Empty(Engine.Errors);

        // Backed out of the check list.
        host = Open();
        PetDel(host, out dialog);
        host.Run("click " + DelAnswer);
        host.Run("step 2");
        GameHost.Find("PopUpWindowBasePanel(Clone)").GetComponent<UIPopBaseWindow>().MessageAction(2);
        host.Run("step 4");
        Assert.DoesNotContain("(off)", host.Run("show UIPetDel(Clone)"));

        // OK on the gold notice ends it.
        host = Open("{ \"gold\": 2100000000 }");
        PetDel(host, out dialog);
        host.Run("click " + DelAnswer);
        host.Run("step 2");
        host.Run("click " + DelAnswer);
        // Four steps bring up the gold notice, and 72 more after its OK close the popup.
        host.Run("step 4");
        Assert.Contains("\"You cannot hold more gold.\"", host.Run("show " + DelWindow));
        host.Run("click " + DelAnswer);
        host.Run("step 72");
        Assert.Null(GameHost.Find(DelWindow));
        Assert.DoesNotContain("(off)", host.Run("show UIPetDel(Clone)"));

        // A locked Metia ends it with the lock's message.
        host = Open("{ \"limits\": [\"Metia\"] }");
        PetDel(host, out dialog);
        host.Run("click " + DelAnswer);
        host.Run("step 2");
        host.Run("click " + DelAnswer);
        host.Run("step 72");
        Assert.Contains("\"This function is locked for now.\"", host.Run("show UIMainManager/PopUpWindowBasePanel(Clone)"));
        Assert.DoesNotContain("(off)", host.Run("show UIPetDel(Clone)"));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void OrbShopPetButtonSlidesThePanelWhileTheFingerIsDown()
    {
        GameHost host = FoundationTests.Start();
        host.Run("open UI/Menu/Orb/OrbShopPetButton");
        // A touch before the button is pressed leaves the panel at rest. After the press, a held
        // touch slides it up 200, and lifting the finger brings it back.
        host.Run("touch began");
        host.Run("step 4");
        Assert.Equal(Vector3.zero, Position("OrbShopPetButton(Clone)/Panel"));
        host.Run("click OrbShopPetButton(Clone)/PetButton");
        host.Run("touch began");
        host.Run("step 4");
        Assert.Equal(new Vector3(0f, 200f, 0f), Position("OrbShopPetButton(Clone)/Panel"));
        host.Run("touch ended");
        host.Run("step 4");
        Assert.Equal(Vector3.zero, Position("OrbShopPetButton(Clone)/Panel"));
        Assert.Empty(Engine.Errors);
    }
}
