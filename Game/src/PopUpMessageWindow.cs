using UnityEngine;

/// <summary>
/// A message popup: a title, texts and one button. The button answers 1 (2 when pushCheck is false:
/// it only closes); without a button text it reads OK. MessageAction answers too (2 when the screen
/// backs out) and tells the answer to the callback, if there is one.
/// </summary>
public class PopUpMessageWindow : PopBaseWindow
{
    /// <summary>One text of the window: where it sits, its scale and its pivot.</summary>
    public class MessageData
    {
        public readonly Vector2 Position;
        public readonly float Scale;
        public readonly string Text;
        public readonly UIWidget.Pivot Pivot;

        public MessageData(Vector2 position, float scale, string text, UIWidget.Pivot pivot)
        {
            Position = position;
            Scale = scale;
            Text = text;
            Pivot = pivot;
        }
    }

    private readonly string title;
    private readonly string buttonText;
    private readonly bool pushCheck;
    private readonly MessageData[] messages;
    private readonly System.Action<int> callBack;
    private GameObject button;
    private int messageAction;

    public PopUpMessageWindow(string title, string message, float scale)
        : this(title, null, true, new MessageData(new Vector2(0f, -100f), scale, message, UIWidget.Pivot.Top))
    {
    }

    public PopUpMessageWindow(string title, params MessageData[] messages)
        : this(title, null, true, messages)
    {
    }

    public PopUpMessageWindow(string title, string buttonText, params MessageData[] messages)
        : this(title, buttonText, true, messages)
    {
    }

    /// <summary>The lines stand one under the other.</summary>
    public PopUpMessageWindow(string title, string[] lines, float scale, System.Action<int> callBack, string buttonText)
        : this(title, buttonText, true, new MessageData(new Vector2(0f, -100f), scale, string.Join("\n", lines), UIWidget.Pivot.Top))
    {
        this.callBack = callBack;
    }

    public PopUpMessageWindow(string title, string buttonText, bool pushCheck, params MessageData[] messages)
    {
        this.title = title;
        this.buttonText = buttonText;
        this.pushCheck = pushCheck;
        this.messages = messages;
    }

    protected override void Initialize()
    {
        SettingLabel(title, Vector2.zero, 1f, UIWidget.Pivot.Center, uiPopBaseWindow.TitleParent);
        foreach (MessageData message in messages)
            SettingLabel(message.Text, message.Position, message.Scale, message.Pivot, uiPopBaseWindow.MessageParent);
        button = SettingButton(buttonText ?? systemTextManager.Get("PopUpWindowOK"), new Vector2(0f, -400f), pushCheck ? 1 : 2);
    }

    /// <summary>Adds a copy of panel to the window's contents; its own buttons take the place of the window's button.</summary>
    public void AddMainPanel(GameObject panel, Vector3 position, float scale)
    {
        SettingObject(panel, position, scale, uiPopBaseWindow.MessageParent);
        button.SetActive(false);
    }

    public override void MessageAction(int id)
    {
        messageAction = id;
        if (callBack != null)
            callBack(id);
    }

    public override int MessageCheck()
    {
        return messageAction;
    }
}
