using UnityEngine;

/// <summary>
/// Scroll windows: Build makes an object one (a UIScrollWindow with its ScrollCamera, whose
/// UIIruna2Viewport has a TopLeft, and its ScrollPanel) for the views that hold one;
/// "UI/PopWindow/PopUpScroll" is one with the ButtonOK and ButtonHandInAgain buttons of a quest
/// reward list.
/// </summary>
public static class ScrollWindowView
{
    public static void Register()
    {
        Resources.Register("UI/PopWindow/PopUpScroll", BuildPopUpScroll);
    }

    public static UIScrollWindow Build(GameObject root)
    {
        UIScrollWindow scrollWindow = root.AddComponent<UIScrollWindow>();
        GameObject camera = ViewUtil.Child(root, "ScrollCamera");
        ViewUtil.Set(scrollWindow, "scrollCamera", camera.AddComponent<Camera>());
        camera.AddComponent<UIIruna2Viewport>().topLeft = ViewUtil.Child(camera, "TopLeft").transform;
        ViewUtil.Set(scrollWindow, "scrollPanel", ViewUtil.Child(root, "ScrollPanel").transform);
        return scrollWindow;
    }

    private static GameObject BuildPopUpScroll()
    {
        GameObject root = new GameObject("PopUpScroll");
        Build(root);
        foreach (string name in new[] { "ButtonOK", "ButtonHandInAgain" })
        {
            UIImageButton button = ViewUtil.Child(root, name).AddComponent<UIImageButton>();
            button.gameObject.AddComponent<BoxCollider>();
            button.target = ViewUtil.Child(button.gameObject, "Background").AddComponent<UISprite>();
            button.target.spriteName = button.normalSprite = "flex_butt01";
        }
        return root;
    }
}
