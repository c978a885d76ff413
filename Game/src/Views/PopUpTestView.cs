using UnityEngine;

/// <summary>
/// The test popup with one UIPopBaseWindowTestButton ("UI/PopWindow/PopUpWindowBasePanel_test"):
/// TitleParent/UILabel, and TextPanel with the message UILabel and the Button with its Label. It
/// goes under the UI root's main panel, beside the map panel the button tells of a purchase.
/// </summary>
public static class PopUpTestView
{
    public const string Path = "UI/PopWindow/PopUpWindowBasePanel_test";

    public static void Register()
    {
        Resources.Register(Path, Build);
    }

    private static GameObject Build()
    {
        GameObject root = new GameObject("PopUpWindowBasePanel_test");
        root.AddComponent<UIPopBaseWindowTest>();
        ViewUtil.Child(ViewUtil.Child(root, "TitleParent"), "UILabel").AddComponent<UILabel>();
        GameObject textPanel = ViewUtil.Child(root, "TextPanel");
        ViewUtil.Child(textPanel, "UILabel").AddComponent<UILabel>();
        GameObject button = ViewUtil.Child(textPanel, "Button");
        button.AddComponent<BoxCollider>();
        button.AddComponent<UIPopBaseWindowTestButton>();
        ViewUtil.Child(button, "Label").AddComponent<UILabel>();
        return root;
    }
}
