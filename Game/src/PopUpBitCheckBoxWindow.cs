using UnityEngine;

/// <summary>
/// A popup with one check box per bit of a flag, ticked where the bit is set: a copy of the
/// checkBox view per label at its position, showing the label and, while ticked, its "Check" child;
/// a click toggles it. The OK button answers 1 and first reports the ticked bits to the callback.
/// </summary>
public class PopUpBitCheckBoxWindow : PopUpMessageWindow
{
    private int bitFlag;
    private readonly System.Action<int> onBitFlag;
    private readonly string[] labels;
    private readonly Vector2[] positions;
    private readonly GameObject checkBox;

    public PopUpBitCheckBoxWindow(string title, string text, int bitFlag, System.Action<int> onBitFlag, string[] labels, Vector2[] positions, GameObject checkBox)
        : base(title, new MessageData(new Vector2(0f, -100f), 1f, text, UIWidget.Pivot.Top))
    {
        this.bitFlag = bitFlag;
        this.onBitFlag = onBitFlag;
        this.labels = labels;
        this.positions = positions;
        this.checkBox = checkBox;
    }

    protected override void Initialize()
    {
        base.Initialize();
        for (int i = 0; i < labels.Length; i++)
        {
            int bit = 1 << i;
            GameObject box = SettingObject(checkBox, positions[i], 1f, uiPopBaseWindow.MessageParent);
            box.GetComponentInChildren<UILabel>().text = labels[i];
            GameObject check = box.transform.Find("Check").gameObject;
            check.SetActive((bitFlag & bit) != 0);
            UIEventListener.Get(box).onClick = go =>
            {
                bitFlag ^= bit;
                check.SetActive((bitFlag & bit) != 0);
            };
        }
    }

    /// <summary>Adds a copy of panel to the title.</summary>
    public void AddTitlePanel(GameObject panel, Vector3 position, float scale)
    {
        SettingObject(panel, position, scale, uiPopBaseWindow.TitleParent);
    }

    public override void MessageAction(int id)
    {
        if (id == 1)
            onBitFlag(bitFlag);
        base.MessageAction(id);
    }
}
