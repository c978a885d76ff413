// Small replacement of NGUI's UIEventListener (NGUI is not available here): delegates called by
// the messages UICamera sends.
using UnityEngine;

/// <summary>
/// Only three events here; NGUI's listener also forwards select, drag, drop, scroll and key.
/// </summary>
public class UIEventListener : MonoBehaviour
{
    public delegate void VoidDelegate(GameObject go);
    public delegate void BoolDelegate(GameObject go, bool state);

    public object parameter;
    public VoidDelegate onClick;
    public BoolDelegate onPress;
    public BoolDelegate onHover;

    void OnClick()
    {
        if (onClick != null)
            onClick(gameObject);
    }

    void OnPress(bool isPressed)
    {
        if (onPress != null)
            onPress(gameObject, isPressed);
    }

    void OnHover(bool isOver)
    {
        if (onHover != null)
            onHover(gameObject, isOver);
    }

    public static UIEventListener Get(GameObject go)
    {
        UIEventListener listener = go.GetComponent<UIEventListener>();
        if (listener == null)
            listener = go.AddComponent<UIEventListener>();
        return listener;
    }
}
