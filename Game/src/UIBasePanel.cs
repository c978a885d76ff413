using UnityEngine;

/// <summary>
/// Base of the screens that UIMainManager opens: the System texts, under both names the screens
/// use, and the actions of the two top buttons, which each screen overrides.
/// </summary>
public class UIBasePanel : MonoBehaviour
{
    protected SystemTextManager systemTextManager;

    protected SystemTextManager bbr
    {
        get { return systemTextManager; }
        set { systemTextManager = value; }
    }

    public virtual void OnLeftTopButton()
    {
    }

    public virtual void OnRightTopButton()
    {
    }
}
