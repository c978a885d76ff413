using UnityEngine;

/// <summary>
/// The window that shows an item's drop info while its icon is held (UIItemIconClick finds it by
/// name): DropInfoWindow/MainView/DropInfoText, MainView waiting beside the screen until it slides
/// in.
/// </summary>
public static class DropInfoWindowView
{
    public static void Build(GameObject parent)
    {
        GameObject window = ViewUtil.Child(parent, "DropInfoWindow");
        GameObject mainView = ViewUtil.Child(window, "MainView");
        mainView.transform.localPosition = new Vector3(800f, 0f, 0f);
        mainView.AddComponent<UIIruna2Anchor>();
        ViewUtil.Set(mainView.AddComponent<UIIruna2AnchorSimple>(), "moveOffset", new Vector3(-800f, 0f, 0f));
        ViewUtil.Child(mainView, "DropInfoText").AddComponent<UILabel>();
    }
}
