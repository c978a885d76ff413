using UnityEngine;

/// <summary>
/// The text prefabs: "UI/UILabel", a label, and "UI/PopWindow/UIButton", a button with its
/// Background sprite and Label, which reads OK until it is given a text (a popup wires its click).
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
        SystemTextManager text = (SystemTextManager)Singleton<LocalizeManager>.Instance.Get(LocalizeManager.LocalizeType.System);
        ViewUtil.Child(button, "Label").AddComponent<UILabel>().text = text.Get("PopUpWindowOK");
        return button;
    }
}
