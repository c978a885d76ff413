using UnityEngine;

/// <summary>
/// An item's confirm popup: a title, the text, a second text under it (none when empty) and the
/// button, which answers 1.
/// </summary>
public class PopUpItemWindow : PopUpMessageWindow
{
    public PopUpItemWindow(string title, string text, string subText, string buttonText)
        : base(title, buttonText, new MessageData(new Vector2(0f, -100f), 1f, text, UIWidget.Pivot.Top),
            new MessageData(new Vector2(0f, -250f), 1f, subText, UIWidget.Pivot.Top))
    {
    }
}
