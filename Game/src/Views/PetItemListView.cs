using UnityEngine;

/// <summary>
/// The slot grid of the pet bag ("UI/Menu/Item/UIItemPetList"): UIPetItemListManager with the bag
/// name, the list's back sprite, the bag arrows (OnLeftButtonClick / OnRightButtonClick), the slot
/// template ItemButton under Buttons (icon, count, equip and lock marks, select frame and mark;
/// Buttons sits so that a bag's 4 by 5 grid, 122 apart, is centred on the screen), and the details
/// panel: Top with name, count and icon, the ChangeButton (OnChangeClick), Background, TextBar,
/// scroll bars and the ScrollCamera that looks at the Property text aside at 2000.
/// </summary>
public static class PetItemListView
{
    public static void Register()
    {
        Resources.Register("UI/Menu/Item/UIItemPetList", Build);
    }

    private static GameObject Build()
    {
        GameObject root = new GameObject("UIItemPetList");
        UIPetItemListManager list = root.AddComponent<UIPetItemListManager>();
        ViewUtil.Set(list, "bagNameLabel", RankingView.Label(root, "BagName", null));
        ViewUtil.Set(list, "itemListPanelBackSprite", ViewUtil.Child(root, "ListPanel").AddComponent<UISprite>());
        ViewUtil.Button(root, "LeftButton", root, "OnLeftButtonClick");
        ViewUtil.Button(root, "RightButton", root, "OnRightButtonClick");

        GameObject buttons = ViewUtil.Child(root, "Buttons");
        buttons.transform.localPosition = new Vector3(-183f, 244f, 0f);
        GameObject button = ViewUtil.Child(buttons, "ItemButton");
        button.AddComponent<BoxCollider>();
        UIItemPanelButton slot = button.AddComponent<UIItemPanelButton>();
        ViewUtil.Set(slot, "icon", Icon(button, "Icon"));
        ViewUtil.Set(slot, "countLabel", RankingView.Label(button, "Count", null));
        ViewUtil.Set(slot, "equipMark", Sprite(button, "Equip", "icon_equip"));
        ViewUtil.Set(slot, "lockMark", Sprite(button, "Lock", "sys_09"));
        ViewUtil.Set(slot, "selectFrame", Sprite(button, "Select", "select_frame"));
        ViewUtil.Set(slot, "selectIcon", Sprite(button, "SelectIcon", null));
        ViewUtil.Set(list, "baseButton", button);

        GameObject top = ViewUtil.Child(root, "Top");
        ViewUtil.Set(list, "propertyPanelTop", top);
        ViewUtil.Set(list, "propertyPanelItemLabel", RankingView.Label(top, "ItemLabel", null));
        ViewUtil.Set(list, "propertyPanelNumLabel", RankingView.Label(top, "NumLabel", null));
        ViewUtil.Set(list, "propertyPanelItemIcon", Icon(top, "ItemIcon"));

        ViewUtil.PropertyPanel(list, root, root);
        ViewUtil.Set(list, "scrollTopBar", ViewUtil.Child(root, "ScrollTopBar").transform);
        ViewUtil.Set(list, "scrollBottomBar", ViewUtil.Child(root, "ScrollBottomBar").transform);

        GameObject camera = ViewUtil.Child(root, "ScrollCamera");
        ViewUtil.Set(list, "scrollCamera", camera.AddComponent<Camera>());
        camera.AddComponent<UIIruna2Viewport>().topLeft = ViewUtil.Child(camera, "TopLeft").transform;
        GameObject property = ViewUtil.Child(root, "Property");
        property.transform.localPosition = new Vector3(2000f, 0f, 0f);
        UILabel text = ViewUtil.Child(property, "Text").AddComponent<UILabel>();
        text.height = 0;
        ViewUtil.Set(property.AddComponent<UIItemProperty>(), "propertyLabel", text);
        ViewUtil.Set(list, "propertyPanelObject", property);
        return root;
    }

    private static UIIcon Icon(GameObject parent, string name)
    {
        GameObject icon = ViewUtil.Child(parent, name);
        UIIcon uiIcon = icon.AddComponent<UIIcon>();
        ViewUtil.Set(uiIcon, "baseIcon", icon.AddComponent<UISprite>());
        return uiIcon;
    }

    private static UISprite Sprite(GameObject parent, string name, string spriteName)
    {
        UISprite sprite = ViewUtil.Child(parent, name).AddComponent<UISprite>();
        sprite.spriteName = spriteName;
        sprite.enabled = false;
        return sprite;
    }
}
