using UnityEngine;

/// <summary>
/// Base of the screens that UIMainManager opens: the System texts and the actions of the two top
/// buttons, which each screen overrides.
/// </summary>
public class UIBasePanel : MonoBehaviour
{
    protected SystemTextManager systemTextManager;

    public virtual void OnLeftTopButton()
    {
    }

    public virtual void OnRightTopButton()
    {
    }
}
