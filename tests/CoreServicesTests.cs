using UnityEngine;
using Xunit;

public class CoreServicesTests
{
    [Fact]
    public void StartShowsTheUIRootWithItsTopButtonsAndTheGame()
    {
        GameHost host = FoundationTests.Start();
        string shown = host.Run("show");
        // The show output indents each child two spaces under its parent, so this matches the main
        // panel and its first two children.
        Assert.Contains("UIMainManager\n  Camera\n    MainPanel\n      LeftTopButton []\n      RightTopButton []\n", shown);
        Assert.Contains("      MapPanel(Clone)\n        FavoriteWarpPoint \"Favourite warp points: 3\"\n", shown);
        Assert.Equal(UIActiveState.MainGame, Singleton<UIMainManager>.Instance.ActiveState);
        // Starting the game logged no engine error.
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void TopButtonsGoBackThroughTheOpenPanel()
    {
        GameHost host = FoundationTests.Start();
        // No first-commit menu screen compiles yet: a menu panel stands in the player menu's place.
        Resources.Register(UIMainManager.PanelPath + UIActiveState.PlayerMenu, () => new GameObject("MenuPanel").AddComponent<UIBaseMenuPanel>().gameObject);
        // Register replaces the builder and drops the cached copy, so the finally block's null
        // builder keeps later tests from getting this menu panel in the shared Resources.
        try
        {
            UIMainManager main = Singleton<UIMainManager>.Instance;
            host.Run("open PlayerMenu");
            Assert.Contains("MenuPanel(Clone)", host.Run("show UIMainManager/Camera/MainPanel"));
            Assert.DoesNotContain("MapPanel", host.Run("show UIMainManager/Camera/MainPanel"));
            // Opening a state records the state it left as PreviousState.
            Assert.Equal(UIActiveState.MainGame, main.PreviousState);

            // A click that works prints nothing.
            Assert.Equal(string.Empty, host.Run("click UIMainManager/Camera/MainPanel/LeftTopButton"));
            Assert.Equal(UIActiveState.MainGame, main.ActiveState);
            // Going back swaps the two states, so the menu just left becomes the previous one.
            Assert.Equal(UIActiveState.PlayerMenu, main.PreviousState);
            Assert.DoesNotContain("MenuPanel", host.Run("show"));
            Assert.Contains("MapPanel(Clone)", host.Run("show"));

            host.Run("open PlayerMenu");
            host.Run("click UIMainManager/Camera/MainPanel/RightTopButton");
            Assert.Equal(UIActiveState.MainGame, main.ActiveState);
            // These are the only two sounds played since this test's host started, in this order.
            Assert.Equal(new[] { SEId.BackPage, SEId.MenuClose }, Singleton<SoundManager>.Instance.Played);

            // A state whose screen is not in the project changes the state and opens no panel.
            main.OpenOrbShop(4, 0, true);
            // The state change is only seen after a frame is run.
            host.Run("step");
            Assert.Equal(UIActiveState.OrbBuyMenu, main.ActiveState);
            Assert.Null(main.ActiveManager);
            // No panel clone is left anywhere under the UI root, not even the map.
            Assert.DoesNotContain("(Clone)", host.Run("show UIMainManager"));
            // Its top buttons go back to MainGame.
            host.Run("click UIMainManager/Camera/MainPanel/LeftTopButton");
            // Going back to MainGame rebuilds the map panel.
            Assert.Contains("MapPanel(Clone)\n        FavoriteWarpPoint \"Favourite warp points: 3\"", host.Run("show"));
            host.Run("click UIMainManager/Camera/MainPanel/ClockChatButton/ShopButton");
            host.Run("click UIMainManager/Camera/MainPanel/RightTopButton");
            // Whatever the shop button opened, the right top button still returns to MainGame.
            Assert.Equal(UIActiveState.MainGame, main.ActiveState);
        }
        finally
        {
            Resources.Register(UIMainManager.PanelPath + UIActiveState.PlayerMenu, () => null);
        }
    }

    [Fact]
    public void TextsComeFromTheShippedTables()
    {
        FoundationTests.Start();
        LocalizeManager localize = Singleton<LocalizeManager>.Instance;
        SystemTextManager system = (SystemTextManager)localize.Get(LocalizeManager.LocalizeType.System);
        Assert.Equal("OK", system.Get("PopUpWindowOK"));
        // The single-text entry fills its format with the count, so 3 gives "x3".
        Assert.Equal("x3", system.Get<TextManagerDataSingle>("Nums").GetTextFormat(3));
        // The table text holds two placeholders: the cost goes into the first and the orbs held
        // into the second.
        Assert.Equal("Add a bag slot for 5 orbs?\nYou have 7 orbs.", string.Format(system.Get("BuyNewItemBagSlotText"), 5, 7));
        ItemTextManagerData armor = ((ItemTextManager)localize.Get(LocalizeManager.LocalizeType.Item)).Get<ItemTextManagerData>(20002);
        Assert.Equal("Cloth Armor", armor.GetName());
        Assert.Equal("Given at the start.", armor.GetDropInfo());
        PetNameTextManager pets = (PetNameTextManager)localize.Get(LocalizeManager.LocalizeType.PetName);
        Assert.Equal("Little Fox", pets.Get<TextManagerDataSingle>(50010).GetText());

        // A missing key in the system table gives an empty string. The typed Get calls below give
        // null for ids that are not in their tables.
        Assert.Equal(string.Empty, system.Get("NoSuchKey"));
        Assert.Null(pets.Get<TextManagerDataSingle>(1));
        Assert.Null(((ItemTextManager)localize.Get(LocalizeManager.LocalizeType.Item)).Get<ItemTextManagerData>(1));
        Assert.Null(((ItemPropertyTextManager)localize.Get(LocalizeManager.LocalizeType.ItemProperty)).Get<TextManagerDataSingle>(999));

        GameObject label = new GameObject("Label");
        label.AddComponent<UILabel>();
        // setKey looks the key up and writes the text into the UILabel of the same GameObject,
        // which is added first.
        label.AddComponent<LocalizeText>().setKey("GuildName");
        Assert.Equal("Guild", label.GetComponent<UILabel>().text);
    }

    [Fact]
    public void BundlesAndTheCacheHandOutAssetsAndCopies()
    {
        GameHost host = FoundationTests.Start();
        ResourceManager resources = Singleton<ResourceManager>.Instance;
        Assert.Null(resources.GetAssetObject("Mob/MobModel/Mob_7", "mob_7", CacheObjectFlag.Cloneable, false, CacheObjectManager.CacheType.FewSeconds));
        // Before its bundle is loaded the asset is neither loaded nor cached.
        Assert.Equal(ResourceManager.DataState.None, resources.ContainsAssetOrCache("Mob/MobModel/Mob_7", "mob_7"));

        // As PetMobManager loads a pet model: the asset (no art: a placeholder), kept inactive in the cache.
        bool loaded = false;
        resources.StartCoroutine(resources.LoadAssetBundle("Mob/MobModel/Mob_7", AssetBundleManager.AssetReleaseType.FewSeconds, x => loaded = x));
        // One frame runs the load coroutine far enough to call back with success.
        host.Run("step");
        Assert.True(loaded);
        Assert.Equal(ResourceManager.DataState.Asset, resources.ContainsAssetOrCache("Mob/MobModel/Mob_7", "mob_7"));
        GameObject model = (GameObject)resources.GetAssetObject("Mob/MobModel/Mob_7", "mob_7", CacheObjectFlag.Cloneable, false, CacheObjectManager.CacheType.FewSeconds);
        Assert.Equal("mob_7", model.name);
        // The child lets the test check below that the layer reaches children of a handed-out
        // copy.
        new GameObject("Shadow").transform.SetParent(model.transform);
        model.SetActive(false);
        new MobModelCacheManager(resources).AddCache(model, "mob_7", CacheObjectFlag.GameObject | CacheObjectFlag.Cloneable, CacheObjectManager.CacheType.Manual, "Pet");
        // Once the model is cached, the cache is reported ahead of the loaded asset.
        Assert.Equal(ResourceManager.DataState.Cache, resources.ContainsAssetOrCache("Mob/MobModel/Mob_7", "mob_7"));

        int layer = LayerMask.NameToLayer("UI3DCamera");
        GameObject pet = (GameObject)resources.GetCacheObject("mob_7", layer);
        Assert.NotSame(model, pet);
        // With Cloneable each call hands out a new copy, never the cached model. The copy stays
        // inactive like the model, and it gets the asked layer down to its children.
        Assert.NotSame(pet, resources.GetCacheObject("mob_7", layer));
        Assert.False(pet.activeSelf);
        Assert.Equal(layer, pet.transform.Find("Shadow").gameObject.layer);

        // A data file of a bundle's folder is a TextAsset; an object cached without Cloneable is handed out itself.
        resources.StartCoroutine(resources.LoadAssetBundle("Localize/en", AssetBundleManager.AssetReleaseType.Manual, x => { }));
        host.Run("step");
        // This overload takes a cache key ("cacheLoc"), and with CacheObjectFlag.None the cache
        // returns the very object it was given.
        TextAsset table = (TextAsset)resources.GetAssetObject("Localize/en", "PetName", CacheObjectFlag.None, -1, true, CacheObjectManager.CacheType.PriorityHigh, "cacheLoc");
        Assert.StartsWith("50010", table.text);
        Assert.Same(table, resources.GetCacheObject("PetName"));
        // All five data files of the Localize/en folder come back as objects of the bundle.
        Assert.Equal(5, resources.GetAssetAllObjects("Localize/en").Length);
    }

    [Fact]
    public void OptionsAreKeptInPlayerPrefs()
    {
        GameHost host = FoundationTests.Start();
        OptionManager options = Singleton<OptionManager>.Instance;
        Assert.Equal(OptionsGraphics.OtherPlayerViewFlag.Pet | OptionsGraphics.OtherPlayerViewFlag.Mypet, options.OptionsGraphics.OtherPlayerViewLevel);
        options.OptionsSystem.setReverseTopButton(true);
        // setReverseTopButton saves at once, so a new OptionsSystem reads true back from
        // PlayerPrefs.
        Assert.True(new OptionsSystem().ReverseTopButton);

        UIChatWindow chat = Singleton<UIMainManager>.Instance.chatWindow;
        for (int i = 1; i <= 6; i++)
            chat.AddLine("line " + i);
        Assert.Contains("Log \"line 2\\nline 3\\nline 4\\nline 5\\nline 6\"", host.Run("show"));
        options.OptionChat.LogLines = 2;
        chat.LoadSettingFromOption();
        // Changing the in-memory option and reloading it into the chat saves nothing: a new
        // OptionChat still reads 5.
        Assert.Equal(5, new OptionChat().LogLines);
        options.OptionChat.ChatOptionSave();
        Assert.Equal(2, new OptionChat().LogLines);
        // By now the log holds only the last two of the six lines.
        Assert.Contains("Log \"line 5\\nline 6\"", host.Run("show"));
    }

    [Fact]
    public void PackedColoursUnpack()
    {
        Color32 skin = MathUtil.Int32RGBToColor32(0x02FFCC99);
        // For 0x02FFCC99 the low three bytes give r, g and b. The top byte 0x02 is dropped and
        // alpha comes out 0xFF.
        Assert.Equal(new byte[] { 0xFF, 0xCC, 0x99, 0xFF }, new[] { skin.r, skin.g, skin.b, skin.a });
        // The bytes come out highest first: 0x01020304 gives 1, 2, 3, 4.
        Assert.Equal(new byte[] { 1, 2, 3, 4 }, MathUtil.Int32RGBAColorToByte(0x01020304));
        Assert.Equal(new Vector3(1, 2, 3), MathUtil.FloatArrayToVector3(new[] { 1f, 2f, 3f }));
    }
}
