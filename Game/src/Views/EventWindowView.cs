using UnityEngine;

/// <summary>
/// The EventWindow panel: a message window with its Name and Message labels and its Button. The
/// guide's view has one of its own as well.
/// </summary>
public static class EventWindowView
{
    public static void Register()
    {
        Resources.Register(UIMainManager.PanelPath + UIActiveState.EventWindow, () => Window(null, "EventWindow").gameObject);
    }

    /// <summary>A message window under parent (a root when parent is null).</summary>
    public static UIEventMessageWindow Window(GameObject parent, string name)
    {
        GameObject go = parent == null ? new GameObject(name) : ViewUtil.Child(parent, name);
        UIEventMessageWindow window = go.AddComponent<UIEventMessageWindow>();
        ViewUtil.Set(window, "nameLabel", ViewUtil.Child(go, "Name").AddComponent<UILabel>());
        ViewUtil.Set(window, "messageLabel", ViewUtil.Child(go, "Message").AddComponent<UILabel>());
        ViewUtil.Set(window, "button", ViewUtil.Button(go, "Button", go, "OnButton"));
        return window;
    }
}
