using UnityEngine;

/// <summary>
/// The pet screen (UIMainManager.PanelPath + "PetMenu"): UIPetMainManager over UIItemList, the
/// pet list (UIPetListManager) with its PetListPanel/MainView (the Button row of SetButton,
/// BagButton and ReleaseButton, the PetList scroll window whose camera sees the rows, the hidden
/// PetRow and AddPetButton templates, the PetView preview spot, the blocking WindowPanel) and its
/// PropertyPanel of details; and PlayerView, the player's model (UIPetItemPanel, the screen's only
/// panel) with its animation button and the recycle check list. A second variant
/// (UIPetDelManager's own dialog, "UI/Menu/Pet/UIPetDel") holds that manager's fields and a row.
/// </summary>
public static class PetMenuView
{
    public const string PetDelPath = "UI/Menu/Pet/UIPetDel";

    public static void Register()
    {
        Resources.Register(UIMainManager.PanelPath + UIActiveState.PetMenu, Build);
        Resources.Register(PetDelPath, BuildPetDel);
    }

    private static GameObject Build()
    {
        GameObject root = new GameObject("PetMenu");
        UIPetMainManager main = root.AddComponent<UIPetMainManager>();
        GameObject itemList = ViewUtil.Child(root, "UIItemList");
        UIPetListManager list = itemList.AddComponent<UIPetListManager>();
        GameObject mainView = ViewUtil.Child(ViewUtil.Child(itemList, "PetListPanel"), "MainView");
        GameObject buttons = ViewUtil.Child(mainView, "Button");
        GameObject battle = ImageButton(buttons, "SetButton", itemList, "OnPetBattleEvent");
        Label(battle, "Label");
        ViewUtil.Set(list, "battelButton", battle);
        ViewUtil.Set(list, "petBagButton", ImageButton(buttons, "BagButton", itemList, "OnPetBagEvent"));
        ViewUtil.Set(list, "petDelButton", ImageButton(buttons, "ReleaseButton", itemList, "OnPetDelItemClick"));
        UILabel change = Label(mainView, "ChangeLabel");
        change.text = ((SystemTextManager)Singleton<LocalizeManager>.Instance.Get(LocalizeManager.LocalizeType.System)).Get("ItemPanelBattleChangeErrLabel");
        ViewUtil.Set(list, "changeLabel", change);

        GameObject petList = ViewUtil.Child(mainView, "PetList");
        ViewUtil.Set(list, "scrollListWindow", ScrollWindowView.Build(petList));
        Camera listCamera = petList.GetComponentInChildren<Camera>();
        listCamera.cullingMask = 1 << LayerMask.NameToLayer("UIScroll");
        listCamera.depth = 6;
        listCamera.gameObject.AddComponent<UICamera>();
        GameObject row = Row(ViewUtil.Button(mainView, "PetRow", itemList, "OnPetItemClick"));
        row.SetActive(false);
        ViewUtil.Set(list, "optionButton", row);
        GameObject add = ViewUtil.Button(mainView, "AddPetButton", itemList, "OnPetAddItemClick");
        add.SetActive(false);
        ViewUtil.Set(list, "addPetButton", add);
        ViewUtil.Set(ViewUtil.Child(mainView, "PetView").AddComponent<PetPreviewSpot>(), "list", list);
        GameObject window = ViewUtil.Child(mainView, "WindowPanel");
        window.AddComponent<BoxCollider>();
        window.SetActive(false);
        ViewUtil.Set(list, "windowPanel", window);
        Details(ViewUtil.Child(mainView.transform.parent.gameObject, "PropertyPanel"), list, itemList);

        GameObject view = ViewUtil.Child(root, "PlayerView");
        UIPetItemPanel panel = view.AddComponent<UIPetItemPanel>();
        view.AddComponent<UIIruna2Anchor>();
        ViewUtil.Set(view.AddComponent<UICharacterModelBaseManager>(), "modelParent", ViewUtil.Child(view, "ModelParent").transform);
        ViewUtil.Set(panel, "playerViewAnchorObject", view);
        ViewUtil.Set(panel, "animationButton", ViewUtil.Button(view, "AnimationButton", view, "OnAnimationChange").GetComponent<BoxCollider>());
        RecycleList(panel, view, listCamera.gameObject);
        ViewUtil.Set(list, "playerView", view.transform);
        ViewUtil.Set(main, "basePanelObject", new GameObject[] { view, null });
        return root;
    }

    /// <summary>The details: the header label, the open/close button with its icon and label, the background, the text with its camera, bar and top and bottom marks.</summary>
    private static void Details(GameObject details, UIPetListManager list, GameObject itemList)
    {
        GameObject top = ViewUtil.Child(details, "Top");
        ViewUtil.Set(list, "propertyPanelTop", top);
        ViewUtil.Set(list, "propertyPanelItemLabel", Label(top, "ItemLabel"));
        ViewUtil.PropertyPanel(list, details, itemList);
        GameObject camera = ViewUtil.Child(details, "TextCamera");
        camera.AddComponent<UIIruna2Viewport>().topLeft = ViewUtil.Child(camera, "TopLeft").transform;
        ViewUtil.Set(list, "scrollCamera", camera.AddComponent<Camera>());
        ViewUtil.Set(list, "TextListLabel", Label(details, "TextList"));
        ViewUtil.Set(list, "scrollTopBar", ViewUtil.Child(details, "ScrollTopBar").transform);
        ViewUtil.Set(list, "scrollBottomBar", ViewUtil.Child(details, "ScrollBottomBar").transform);
    }

    /// <summary>The recycle check list (a scroll window with its CheckList label), its camera panel and the list camera a popup locks.</summary>
    private static void RecycleList(MonoBehaviour panel, GameObject parent, GameObject listCamera)
    {
        GameObject recycleList = ViewUtil.Child(parent, "RecycleList");
        ScrollWindowView.Build(recycleList);
        ViewUtil.Set(panel, "scrollWindowObject", recycleList);
        ViewUtil.Set(panel, "scrollLabel", Label(recycleList.transform.Find("ScrollPanel").gameObject, "CheckList"));
        GameObject cameraPanel = ViewUtil.Child(parent, "ScrollCameraPanel");
        cameraPanel.SetActive(false);
        ViewUtil.Set(panel, "scrollCameraPanel", cameraPanel);
        ViewUtil.Set(panel, "scrollCameraList", listCamera);
    }

    private static GameObject BuildPetDel()
    {
        GameObject root = new GameObject("UIPetDel");
        UIPetDelManager manager = root.AddComponent<UIPetDelManager>();
        GameObject listCamera = ViewUtil.Child(root, "ListCamera");
        listCamera.AddComponent<Camera>().cullingMask = 1 << LayerMask.NameToLayer("UIScroll");
        listCamera.AddComponent<UICamera>();
        RecycleList(manager, root, listCamera);
        foreach (string name in new[] { "SetButton", "ReleaseButton", "StorageButton" })
        {
            GameObject button = ViewUtil.Child(root, name);
            button.AddComponent<BoxCollider>();
            ViewUtil.Set(manager, char.ToLower(name[0]) + name.Substring(1), button.AddComponent<UIImageButton>());
        }
        ViewUtil.Set(manager, "animationButton", ViewUtil.Child(root, "AnimationButton").AddComponent<BoxCollider>());
        GameObject row = ViewUtil.Child(root, "Row");
        row.AddComponent<BoxCollider>();
        Row(row);
        return root;
    }

    private static GameObject ImageButton(GameObject parent, string name, GameObject target, string functionName)
    {
        GameObject button = ViewUtil.Button(parent, name, target, functionName);
        button.AddComponent<UIImageButton>();
        return button;
    }

    private static UILabel Label(GameObject parent, string name)
    {
        return ViewUtil.Child(parent, name).AddComponent<UILabel>();
    }

    /// <summary>Makes row a list row: UIOptionButton with its Background, Name, Text and SubText, and its SpringPosition (still until a slide).</summary>
    private static GameObject Row(GameObject row)
    {
        row.AddComponent<SpringPosition>().enabled = false;
        UIOptionButton option = row.AddComponent<UIOptionButton>();
        ViewUtil.Set(option, "background", ViewUtil.Child(row, "Background").AddComponent<UISprite>());
        ViewUtil.Set(option, "nameLabel", Label(row, "Name"));
        ViewUtil.Set(option, "textLabel", Label(row, "Text"));
        ViewUtil.Set(option, "subTextLabel", Label(row, "SubText"));
        return row;
    }
}
