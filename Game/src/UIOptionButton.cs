using UnityEngine;

/// <summary>
/// A row of a list: its name, a text and a sub-text (labels), the id it stands for and the look of
/// its kind (SetType picks the background "option_button" + kind). moved tells that the row is
/// slid out as the selection; its SpringPosition slides it.
/// </summary>
public class UIOptionButton : MonoBehaviour
{
    [SerializeField]
    private UILabel nameLabel;
    [SerializeField]
    private UILabel textLabel;
    [SerializeField]
    private UILabel subTextLabel;
    [SerializeField]
    private UISprite background;

    public bool moved;

    public string GetOptionName { get { return nameLabel.text; } }

    public int GetOptionId { get; private set; }

    public UILabel GetOptionText { get { return textLabel; } }

    public void Initialize(string name, string text, string subText, int id)
    {
        nameLabel.text = name;
        textLabel.text = text;
        subTextLabel.text = subText;
        GetOptionId = id;
    }

    public void SetType(int type)
    {
        background.spriteName = "option_button" + type;
    }
}
