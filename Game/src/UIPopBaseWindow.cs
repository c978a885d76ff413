using UnityEngine;

/// <summary>
/// A popup window (the "UI/PopWindow/PopUpWindowBasePanel" view): its Window holds TitleParent and
/// MessageParent, where a PopBaseWindow puts its contents. The window starts shut; Open scales it in,
/// Close scales it out (the object stays, for the caller to reuse or destroy), Closed also
/// destroys it. MessageCheck and MessageAction go to the contents.
/// </summary>
public class UIPopBaseWindow : MonoBehaviour
{
    public const string Path = "UI/PopWindow/PopUpWindowBasePanel";

    [SerializeField]
    private GameObject window;
    [SerializeField]
    private Transform titleParent;
    [SerializeField]
    private Transform messageParent;

    private PopBaseWindow popBaseWindow;

    public Transform TitleParent { get { return titleParent; } }

    public Transform MessageParent { get { return messageParent; } }

    public static UIPopBaseWindow CreatePopUpWindow(Transform parent)
    {
        GameObject popUp = (GameObject)Instantiate(Resources.Load(Path), parent);
        return popUp.GetComponent<UIPopBaseWindow>();
    }

    /// <summary>Puts the contents of popBaseWindow in place of what the window showed before.</summary>
    public void Initialize(PopBaseWindow popBaseWindow)
    {
        foreach (Transform child in titleParent)
            Destroy(child.gameObject);
        foreach (Transform child in messageParent)
            Destroy(child.gameObject);
        this.popBaseWindow = popBaseWindow;
        popBaseWindow.Setting(this);
    }

    void Update()
    {
        if (popBaseWindow != null)
            popBaseWindow.Update();
    }

    public void Open()
    {
        TweenScale.Begin(window, 0.1f, Vector3.one);
    }

    public void Close()
    {
        popBaseWindow.Close();
        TweenScale.Begin(window, 0.1f, Vector3.zero);
    }

    public void Closed()
    {
        Close();
        Destroy(gameObject);
    }

    public int MessageCheck()
    {
        return popBaseWindow.MessageCheck();
    }

    public void MessageAction(int id)
    {
        popBaseWindow.MessageAction(id);
    }
}
