using UnityEngine;

/// <summary>
/// The VIP privilege screen (state VipPrivilege): VipPrivilegeShowMgr with the corners of the
/// description box, the row template (a UIIcon on its root, a UIImageButton with its sprite, three
/// labels) and the title and description labels; and the two scroll windows it loads,
/// "UI/Menu/ScrollWindow" (the rows) and "UI/Menu/ScrollLabel" (the description).
/// </summary>
public static class VipPrivilegeView
{
    public static void Register()
    {
        Resources.Register(UIMainManager.PanelPath + UIActiveState.VipPrivilege, Build);
        Resources.Register("UI/Menu/ScrollWindow", () => ScrollWindowView.Build(new GameObject("ScrollWindow")).gameObject);
        Resources.Register("UI/Menu/ScrollLabel", () => ScrollWindowView.Build(new GameObject("ScrollLabel")).gameObject);
    }

    private static GameObject Build()
    {
        GameObject root = new GameObject("VipPrivilege");
        VipPrivilegeShowMgr manager = root.AddComponent<VipPrivilegeShowMgr>();
        ViewUtil.Child(root, "TopLeft").transform.localPosition = new Vector3(-300f, 200f, 0f);
        ViewUtil.Child(root, "BottomRight").transform.localPosition = new Vector3(300f, -200f, 0f);
        ViewUtil.Set(manager, "topLeft", root.transform.Find("TopLeft"));
        ViewUtil.Set(manager, "bottomRight", root.transform.Find("BottomRight"));

        GameObject row = ViewUtil.Child(root, "ScrollButton");
        row.AddComponent<UIIcon>();
        UIImageButton button = ViewUtil.Child(row, "Button").AddComponent<UIImageButton>();
        button.target = ViewUtil.Child(button.gameObject, "Background").AddComponent<UISprite>();
        button.target.spriteName = button.normalSprite = "flex_butt01";
        ViewUtil.Set(manager, "scrollLabelButton", new[] { RankingView.Label(row, "Left", null), RankingView.Label(row, "Center", null), RankingView.Label(row, "Right", null) });
        row.SetActive(false);
        ViewUtil.Set(manager, "scrollButton", row);

        ViewUtil.Set(manager, "vipDesTitle", RankingView.Label(root, "VipDesTitle", null));
        ViewUtil.Set(manager, "vipDes", RankingView.Label(root, "VipDes", null));
        return root;
    }
}
