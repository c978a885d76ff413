using UnityEngine;

/// <summary>
/// The contents of a popup: UIPopBaseWindow.Initialize hands it the window and the system texts,
/// then calls Initialize, which puts the contents under the window's TitleParent and
/// MessageParent. The window calls Update every frame; MessageCheck is the answer so far (0 while
/// there is none), and MessageAction gives one (a button click, or the screen on a back press).
/// </summary>
public abstract class PopBaseWindow
{
    protected UIPopBaseWindow uiPopBaseWindow;
    protected SystemTextManager systemTextManager;

    internal void Setting(UIPopBaseWindow window)
    {
        uiPopBaseWindow = window;
        systemTextManager = (SystemTextManager)Singleton<LocalizeManager>.Instance.Get(LocalizeManager.LocalizeType.System);
        Initialize();
    }

    protected abstract void Initialize();

    public virtual void Update()
    {
    }

    public abstract void MessageAction(int id);

    public abstract int MessageCheck();

    /// <summary>Called as the window closes.</summary>
    public virtual void Close()
    {
    }

    /// <summary>A copy of original under parent, at pos and scale.</summary>
    protected GameObject SettingObject(GameObject original, Vector2 pos, float scale, Transform parent)
    {
        GameObject copy = (GameObject)Object.Instantiate(original, parent);
        copy.transform.localPosition = pos;
        copy.transform.localScale = Vector3.one * scale;
        return copy;
    }

    /// <summary>A click on button answers id.</summary>
    protected void SettingActionMessage(GameObject button, int id)
    {
        UIEventListener.Get(button).onClick = go => MessageAction(id);
    }

    /// <summary>A text (from the "UI/UILabel" view) under parent.</summary>
    protected UILabel SettingLabel(string text, Vector2 pos, float scale, UIWidget.Pivot pivot, Transform parent)
    {
        UILabel label = SettingObject(Resources.Load("UI/UILabel") as GameObject, pos, scale, parent).GetComponent<UILabel>();
        label.text = text;
        label.pivot = pivot;
        return label;
    }

    /// <summary>A button (from the "UI/PopWindow/UIButton" view) with text under MessageParent, answering id.</summary>
    protected GameObject SettingButton(string text, Vector2 pos, int id)
    {
        GameObject button = SettingObject(Resources.Load("UI/PopWindow/UIButton") as GameObject, pos, 1f, uiPopBaseWindow.MessageParent);
        button.GetComponentInChildren<UILabel>().text = text;
        SettingActionMessage(button, id);
        return button;
    }
}
