using UnityEngine;

/// <summary>
/// A story message window: a speaker's name, a message that appears a few characters a frame, and
/// a button that fades out once pushed and reports the push until it is shown again.
/// </summary>
public class UIEventMessageWindow : MonoBehaviour
{
    [SerializeField]
    private UILabel nameLabel;

    [SerializeField]
    private UILabel messageLabel;

    [SerializeField]
    private GameObject button;

    private string message = string.Empty;
    private int charsPerFrame;
    private int shown;
    private bool pushed;

    public void SetUserName(string userName)
    {
        nameLabel.text = userName;
    }

    public void SetMessage(string text, int speed)
    {
        message = text;
        charsPerFrame = speed;
        shown = 0;
        messageLabel.text = string.Empty;
    }

    void Update()
    {
        if (shown < message.Length)
        {
            shown = Mathf.Min(message.Length, shown + charsPerFrame);
            messageLabel.text = message.Substring(0, shown);
        }
    }

    public void ButtonFade(bool show)
    {
        button.SetActive(show);
        if (show)
            pushed = false;
    }

    public bool ButtonPushedCheck()
    {
        return pushed;
    }

    void OnButton()
    {
        pushed = true;
        ButtonFade(false);
    }
}
