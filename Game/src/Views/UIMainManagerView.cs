using UnityEngine;

/// <summary>
/// The UI root: UIMainManager with Camera/MainPanel, which holds the two top buttons, the shop
/// button (under ClockChatButton) and the chat window; the open screen's panel goes under MainPanel too.
/// </summary>
public static class UIMainManagerView
{
    public const string Path = "UI/UIMainManager";

    public static void Register()
    {
        Resources.Register(Path, Build);
    }

    private static GameObject Build()
    {
        GameObject root = new GameObject("UIMainManager");
        UIMainManager manager = root.AddComponent<UIMainManager>();
        GameObject camera = ViewUtil.Child(root, "Camera");
        // The UI camera draws all but the lists' rows, which their own cameras draw.
        camera.AddComponent<Camera>().cullingMask = ~(1 << LayerMask.NameToLayer("UIScroll"));
        GameObject panel = ViewUtil.Child(camera, "MainPanel");
        ViewUtil.Set(manager, "mainPanel", panel.transform);
        ViewUtil.Set(manager, "leftTopButton", ViewUtil.Button(panel, "LeftTopButton", root, "OnLeftTopButton").AddComponent<UISprite>());
        ViewUtil.Set(manager, "rightTopButton", ViewUtil.Button(panel, "RightTopButton", root, "OnRightTopButton").AddComponent<UISprite>());
        ViewUtil.Button(ViewUtil.Child(panel, "ClockChatButton"), "ShopButton", root, "OnShopButton");
        GameObject chat = ViewUtil.Child(panel, "ChatWindow");
        manager.chatWindow = chat.AddComponent<UIChatWindow>();
        ViewUtil.Set(manager.chatWindow, "logLabel", ViewUtil.Child(chat, "Log").AddComponent<UILabel>());
        DropInfoWindowView.Build(root);
        return root;
    }
}
