/// <summary>
/// The screen behind an item list (UIPetItemListManager): its slots' presses and releases, the bag
/// arrows and the details bar come here.
/// </summary>
public interface UIIItemPanelManager
{
    void OnPress(UIItemPanelButton select);

    void OnRelease(UIItemPanelButton select);

    void OnDrag(UIItemPanelButton select);

    void OnDragRelease(UIItemPanelButton select);

    void OnLeftButtonClick();

    void OnRightButtonClick();

    void OnPanelChangeClick();
}
