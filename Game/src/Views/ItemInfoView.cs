using UnityEngine;

/// <summary>
/// The item (or pet) detail panel ("UI/Menu/ItemInfo"): the Top with the name and icon, the
/// ChangeButton (OnChangeClick) with its icon and label, the Background, TopObject, the TextBar,
/// the scroll bars and the ScrollCamera that looks at the Property text, which sits aside at 3000.
/// </summary>
public static class ItemInfoView
{
    public static void Register()
    {
        Resources.Register("UI/Menu/ItemInfo", Build);
    }

    private static GameObject Build()
    {
        GameObject root = new GameObject("ItemInfo");
        UIItemInfo info = root.AddComponent<UIItemInfo>();
        GameObject anchor = ViewUtil.Child(root, "ItemListLeftAnchor");
        anchor.AddComponent<UIIruna2Anchor>();
        ViewUtil.Set(info, "itemListLeftAnchorObject", anchor);

        GameObject top = ViewUtil.Child(root, "Top");
        ViewUtil.Set(info, "propertyPanelTop", top);
        ViewUtil.Set(info, "propertyPanelItemLabel", ViewUtil.Child(top, "ItemLabel").AddComponent<UILabel>());
        GameObject icon = ViewUtil.Child(top, "ItemIcon");
        UIIcon uiIcon = icon.AddComponent<UIIcon>();
        ViewUtil.Set(uiIcon, "baseIcon", ViewUtil.Child(icon, "BaseIcon").AddComponent<UISprite>());
        ViewUtil.Set(info, "propertyPanelItemIcon", uiIcon);

        ViewUtil.PropertyPanel(info, root, root);
        ViewUtil.Set(info, "scrollTopBar", ViewUtil.Child(root, "ScrollTopBar").transform);
        ViewUtil.Set(info, "scrollBottomBar", ViewUtil.Child(root, "ScrollBottomBar").transform);

        GameObject camera = ViewUtil.Child(root, "ScrollCamera");
        ViewUtil.Set(info, "scrollCamera", camera.AddComponent<Camera>());
        camera.AddComponent<UIIruna2Viewport>().topLeft = ViewUtil.Child(camera, "TopLeft").transform;
        GameObject property = ViewUtil.Child(root, "Property");
        property.transform.localPosition = new Vector3(3000f, 0f, 0f);
        UILabel text = ViewUtil.Child(property, "Text").AddComponent<UILabel>();
        text.fontSize = 40;
        text.height = 0;
        ViewUtil.Set(property.AddComponent<UIItemProperty>(), "propertyLabel", text);
        ViewUtil.Set(info, "propertyPanelObject", property);
        return root;
    }
}
