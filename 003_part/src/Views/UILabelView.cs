using UnityEngine;

/// <summary>
/// The text prefabs: "UI/UILabel", a label, and "UI/PopWindow/UIButton", a button with its
/// Background sprite and Label (a popup wires its click).
/// </summary>
public static class UILabelView
{
    public static void Register()
    {
        Resources.Register("UI/UILabel", () => new GameObject("UILabel").AddComponent<UILabel>().gameObject);
        Resources.Register("UI/PopWindow/UIButton", BuildButton);
    }

    private static GameObject BuildButton()
    {
        GameObject button = new GameObject("UIButton");
        button.AddComponent<BoxCollider>();
        ViewUtil.Child(button, "Background").AddComponent<UISprite>().spriteName = "flex_butt01";
        ViewUtil.Child(button, "Label").AddComponent<UILabel>();
        return button;
    }
}
