// Small replacement of NGUI's UIButtonMessage (NGUI is not available here): on its trigger it
// sends functionName to target (its own object when none), with this object as the argument.
using UnityEngine;

public class UIButtonMessage : MonoBehaviour
{
    public enum Trigger
    {
        OnClick,
        OnMouseOver,
        OnMouseOut,
        OnPress,
        OnRelease,
        OnDoubleClick,
    }

    public GameObject target;
    public string functionName;
    public Trigger trigger = Trigger.OnClick;
    public bool includeChildren;

    void OnClick()
    {
        if (enabled && trigger == Trigger.OnClick)
            Send();
    }

    void OnPress(bool isPressed)
    {
        if (enabled && ((isPressed && trigger == Trigger.OnPress) || (!isPressed && trigger == Trigger.OnRelease)))
            Send();
    }

    void Send()
    {
        if (string.IsNullOrEmpty(functionName))
            return;
        GameObject go = target == null ? gameObject : target;
        if (includeChildren)
            go.BroadcastMessage(functionName, gameObject);
        else
            go.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
    }
}
