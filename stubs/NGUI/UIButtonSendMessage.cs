// Small replacement of NGUI's UIButtonSendMessage, with the game's own SendParam (NGUI is not
// available here): on its trigger it sends functionName to target (its own object when none) with
// SendParam as the argument.
using UnityEngine;

public class UIButtonSendMessage : MonoBehaviour
{
    public enum Trigger
    {
        OnClick,
        OnMouseOver,
        OnMouseOut,
        OnPress,
        OnRelease,
    }

    public GameObject target;
    public string functionName;
    public Trigger trigger = Trigger.OnClick;
    public int SendParam;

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
        go.SendMessage(functionName, SendParam, SendMessageOptions.DontRequireReceiver);
    }
}
