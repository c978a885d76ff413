/*
 * Plays the new-player guide end to end on throwaway accounts. It checks which controls the guide
 * lifts onto its own panel, what its event window says, and how the guide ends. Each test writes
 * an account JSON with a chosen item and pet, steps frames, clicks by hierarchy path and reads
 * guide state through UIMainManager. A highlighted control is expected under Panel with a child
 * named after the progress number, and back under its own parent once the guide moves on.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class GuideTests
{
    /// <summary>
    /// The guide's own panel; a lifted control is found here while it is highlighted.
    /// </summary>
    private const string Panel = "GuideMgr/Camera/MainPanel/";
    /// <summary>
    /// Path of the event window that shows the guide's messages and its continue button.
    /// </summary>
    private const string Message = "UIMainManager/Camera/MainPanel/EventWindow(Clone)/";

    /// <summary>A temporary account file of a new player.</summary>
    private static string Account(string items, string pets)
    {
        string path = Path.Combine(Path.GetTempPath(), "guide-" + Guid.NewGuid() + ".json");
        // Every account is marked as a new player with a bag capacity of 20; only the item and pet
        // lists vary between tests.
        File.WriteAllText(path, "{ \"newPlayer\": true, \"bagCapacity\": 20, \"items\": [" + items + "], \"pets\": [" + pets + "] }");
        return path;
    }

    private static GameHost Start(string items, string pets)
    {
        return new GameHost(Account(items, pets));
    }

    /// <summary>
    /// A hat item with equip 6. Accounts that include it start past the hat steps.
    /// </summary>
    private const string WornHat = "{ \"uuid\": 1, \"id\": 34025, \"location\": 0, \"count\": 1, \"equip\": 6 }";

    [Fact]
    public void GetHatLiftsTheShopButtonTheShopsTargetsAndTheRightTopButtonThenSkipShows()
    {
        // The account path is kept so that the same save can be run a second time below.
        string account = Account("", "{ \"index\": 1, \"id\": 50010, \"model\": 10, \"flag\": 3 }");
        GameHost host = new GameHost(account);
        UIMainManager ui = Singleton<UIMainManager>.Instance;
        host.Run("step 8");
        Assert.Contains("\"Let's get a free hat. Tap the shop button.\"", host.Run("show " + Message + "Message"));
        host.Run("click " + Message + "Button");
        host.Run("step 5");
        // The lifted shop button is on layer 26 and carries marker child "7". On this first run
        // there is no skip Button on the panel.
        Assert.Equal(26, GameHost.Find(Panel + "ShopButton").layer);
        Assert.NotNull(GameHost.Find(Panel + "ShopButton/7"));
        Assert.Null(GameHost.Find(Panel + "Button"));

        host.Run("click " + Panel + "ShopButton");
        Assert.Equal(UIActiveState.OrbBuyMenu, ui.ActiveState);
        GameObject shopButton = GameHost.Find("UIMainManager/Camera/MainPanel/ClockChatButton/ShopButton");
        // After the tap the shop button is back under ClockChatButton, on layer 0 and with no
        // marker left.
        Assert.Equal(0, shopButton.layer);
        Assert.Equal(0, shopButton.transform.childCount);

        // The missing shop hands its controls over, one a tap (progress 6 to 2).
        GameObject shop = new GameObject("Shop");
        // Controls are handed to setGuideHighLightObj one per progress value, from 6 down to 2.
        // Each one is lifted after 19 frames with a marker child. After notifyGuideMove and one
        // frame it is back under Shop at its original local position, with no children.
        for (int progress = 6; progress >= 2; progress--)
        {
            GameObject control = new GameObject("Control" + progress);
            control.transform.SetParent(shop.transform, false);
            control.transform.localPosition = new Vector3(progress, 0, 0);
            ui.setGuideHighLightObj(control);
            if (progress == 4)
            {
                // A tap during the second's wait before the lift: the step goes on (GuideMgr.cs:358 threw here).
                host.Run("step");
                // This tap comes one frame into the wait before the lift. After 20 more frames the
                // control must still be under Shop, and the loop goes on to the next progress
                // value.
                ui.notifyGuideMove();
                host.Run("step 20");
                Assert.NotNull(GameHost.Find("Shop/Control4"));
                continue;
            }
            host.Run("step 19");
            Assert.Same(GameHost.Find(Panel + "Control" + progress), control);
            Assert.NotNull(control.transform.Find(progress.ToString()));
            ui.notifyGuideMove();
            host.Run("step");
            Assert.Same(shop.transform, control.transform.parent);
            Assert.Equal(new Vector3(progress, 0, 0), control.transform.localPosition);
            Assert.Equal(0, control.transform.childCount);
        }
        host.Run("step 2");
        host.Run("click " + Panel + "RightTopButton");
        Assert.NotNull(GameHost.Find("UIMainManager/Camera/MainPanel/RightTopButton"));
        host.Run("step 8");
        Assert.False(ui.guideIsPlaying());
        Assert.Null(GameHost.Find("GuideMgr"));
        // When the guide ends, GuideMgr is destroyed and guide_over is stored as 1 in PlayerPrefs.
        Assert.Equal(1, PlayerPrefs.GetInt("guide_over"));
        Assert.Empty(Engine.Errors);

        // The next run on the account shows the skip button; skip drops the step to its floor.
        host = new GameHost(account);
        ui = Singleton<UIMainManager>.Instance;
        host.Run("step 8");
        host.Run("click " + Message + "Button");
        host.Run("step 5");
        Assert.NotNull(GameHost.Find(Panel + "ShopButton"));
        host.Run("click " + Panel + "Button");
        Assert.NotNull(GameHost.Find("UIMainManager/Camera/MainPanel/ClockChatButton/ShopButton"));
        host.Run("step 8");
        Assert.False(ui.guideIsPlaying());
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void ActivePetLiftsTheLeftTopButtonThePetRowTheSetButtonAndTheRightTopButton()
    {
        // The account has the hat already worn and a pet with flag 1, so the guide opens at the
        // active-pet step.
        GameHost host = Start(WornHat, "{ \"index\": 1, \"id\": 50010, \"model\": 10, \"flag\": 1 }");
        UIMainManager ui = Singleton<UIMainManager>.Instance;
        host.Run("step 8");
        Assert.Contains("\"You got a pet!\"", host.Run("show " + Message + "Message"));
        Assert.Equal(GuideMgr.GUIDE_STEP.GUIDE_ACTIVE_PET, ui.getCurGuideProgress());
        host.Run("click " + Message + "Button");
        host.Run("step 8");
        Assert.Contains("\"Let's send it to battle.\"", host.Run("show " + Message + "Message"));
        host.Run("click " + Message + "Button");
        host.Run("step 5");
        Assert.NotNull(GameHost.Find(Panel + "LeftTopButton/66"));
        host.Run("click " + Panel + "LeftTopButton");
        Assert.NotNull(GameHost.Find("UIMainManager/Camera/MainPanel/LeftTopButton"));

        // The missing player menu hands its two controls over (progress 65 and 64), then the pet screen opens.
        for (int progress = 65; progress >= 64; progress--)
        {
            GameObject control = new GameObject("Menu" + progress);
            ui.setGuideHighLightObj(control);
            host.Run("step 19");
            // The marker under each lifted menu control is named after its progress value, 65 and
            // then 64.
            Assert.NotNull(GameHost.Find(Panel + "Menu" + progress + "/" + progress));
            ui.notifyGuideMove();
            host.Run("step");
        }
        host.Run("open PetMenu");
        host.Run("step 20");
        Assert.NotNull(GameHost.Find(Panel + "50010/63"));
        host.Run("click " + Panel + "50010");
        host.Run("step 20");
        Assert.NotNull(GameHost.Find(Panel + "SetButton/62"));
        host.Run("click " + Panel + "SetButton");
        host.Run("step 20");
        // Tapping the set button sets bit 2 of the pet's flag, so Flag & 2 equals 2.
        Assert.Equal(2, PlayerDataManager.GetPlayerDataManager().PetList[0].Flag & 2);
        Assert.NotNull(GameHost.Find(Panel + "RightTopButton/61"));
        host.Run("click " + Panel + "RightTopButton");
        host.Run("step 8");
        Assert.Contains("\"Your pet now fights beside you.\"", host.Run("show " + Message + "Message"));
        host.Run("click " + Message + "Button");
        host.Run("step 8");
        Assert.False(ui.guideIsPlaying());
        // Closing the last message ends the guide and leaves the map panel open.
        Assert.NotNull(GameHost.Find("UIMainManager/Camera/MainPanel/MapPanel(Clone)"));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void StepsTheAccountHasDoneArePassedOverAndTheEndRestoresTheOption()
    {
        // The hat is worn and the pet has flag 2, so the account has already done the steps
        // covered above.
        string account = Account(WornHat, "{ \"index\": 1, \"id\": 50800, \"model\": 11, \"flag\": 2 }");
        GameHost host = new GameHost(account);
        OptionsSystem options = Singleton<OptionManager>.Instance.OptionsSystem;
        options.setReverseTopButton(true);
        host.Run("step");
        // One frame into the guide, ReverseTopButton has been forced off even though the test set
        // it on.
        Assert.False(options.ReverseTopButton);
        // The run ends before the guide does; the next run's guide ends and gives the option back.
        host = new GameHost(account);
        options = Singleton<OptionManager>.Instance.OptionsSystem;
        host.Run("step 9");
        Assert.False(Singleton<UIMainManager>.Instance.guideIsPlaying());
        Assert.Equal(UIActiveState.MainGame, Singleton<UIMainManager>.Instance.ActiveState);
        Assert.Null(GameHost.Find("GuideMgr"));
        Assert.True(PlayerPrefs.HasKey("guide_over"));
        // Once the second run's guide ends, ReverseTopButton is back on.
        Assert.True(options.ReverseTopButton);
        Assert.Empty(Engine.Errors);
    }
}
