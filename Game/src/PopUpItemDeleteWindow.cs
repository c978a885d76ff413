using UnityEngine;

/// <summary>
/// The popup that asks before items are deleted: the name (of the one item with its count, or the
/// text given for several) and the delete button, which answers 1.
/// </summary>
public class PopUpItemDeleteWindow : PopUpMessageWindow
{
    public PopUpItemDeleteWindow(ItemData itemData, string name, bool multiSelect)
        : base(Text().Get("ItemPanelPopUpDeleteLabel"), Text().Get("ItemPanelDelete"),
            new MessageData(new Vector2(0f, -100f), 1f, multiSelect || itemData.Count <= 1 ? name : name + " " + string.Format(Text().Get("Nums"), itemData.Count), UIWidget.Pivot.Top))
    {
    }

    private static SystemTextManager Text()
    {
        return (SystemTextManager)Singleton<LocalizeManager>.Instance.Get(LocalizeManager.LocalizeType.System);
    }
}
