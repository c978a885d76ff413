using UnityEngine;

/// <summary>
/// The popup window (UIPopBaseWindow.Path): a Window, shut until opened, with its Background,
/// TitleParent and MessageParent (200 above the centre, so that the contents, placed down to
/// -400 from it, stay on the screen).
/// </summary>
public static class PopUpWindowView
{
    public static void Register()
    {
        Resources.Register(UIPopBaseWindow.Path, Build);
    }

    private static GameObject Build()
    {
        GameObject root = new GameObject("PopUpWindowBasePanel");
        UIPopBaseWindow popUp = root.AddComponent<UIPopBaseWindow>();
        GameObject window = ViewUtil.Child(root, "Window");
        window.transform.localScale = Vector3.zero;
        ViewUtil.Child(window, "Background").AddComponent<UISprite>().spriteName = "popup_window";
        ViewUtil.Set(popUp, "window", window);
        ViewUtil.Set(popUp, "titleParent", ViewUtil.Child(window, "TitleParent").transform);
        GameObject message = ViewUtil.Child(window, "MessageParent");
        message.transform.localPosition = new Vector3(0f, 200f, 0f);
        ViewUtil.Set(popUp, "messageParent", message.transform);
        return root;
    }
}
