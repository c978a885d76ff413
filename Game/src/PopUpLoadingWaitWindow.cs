using UnityEngine;

/// <summary>
/// A popup that counts down its seconds: MessageCheck is 1 while it waits and 2 once the time is
/// up. MessageAction cuts the wait short with its own answer (a cancel).
/// </summary>
public class PopUpLoadingWaitWindow : PopBaseWindow
{
    private readonly string title;
    private readonly string text;
    private float waitTime;
    private UILabel timeLabel;
    private int messageAction = 1;

    public PopUpLoadingWaitWindow(string title, string text, float waitTime)
    {
        this.title = title;
        this.text = text;
        this.waitTime = waitTime;
    }

    protected override void Initialize()
    {
        SettingLabel(title, Vector2.zero, 1f, UIWidget.Pivot.Center, uiPopBaseWindow.TitleParent);
        SettingLabel(text, new Vector2(0f, -100f), 1f, UIWidget.Pivot.Top, uiPopBaseWindow.MessageParent);
        timeLabel = SettingLabel(Mathf.CeilToInt(waitTime).ToString(), new Vector2(0f, -250f), 1f, UIWidget.Pivot.Top, uiPopBaseWindow.MessageParent);
    }

    public override void Update()
    {
        if (messageAction != 1)
            return;
        waitTime -= Time.deltaTime;
        if (waitTime <= 0f)
        {
            waitTime = 0f;
            messageAction = 2;
        }
        timeLabel.text = Mathf.CeilToInt(waitTime).ToString();
    }

    public override void MessageAction(int id)
    {
        if (messageAction == 1)
            messageAction = id;
    }

    public override int MessageCheck()
    {
        return messageAction;
    }
}
