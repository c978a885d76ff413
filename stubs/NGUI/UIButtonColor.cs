// Small replacement of NGUI's UIButtonColor (NGUI is not available here): tints the widget of
// tweenTarget with the colour of the button's state (default, hovered, pressed).
using UnityEngine;

public class UIButtonColor : MonoBehaviour
{
    public GameObject tweenTarget;
    public Color defaultColor = Color.white;
    public Color hover = Color.white;
    public Color pressed = Color.white;

    void Start()
    {
        Tint(defaultColor);
    }

    void OnHover(bool isOver)
    {
        Tint(isOver ? hover : defaultColor);
    }

    void OnPress(bool isPressed)
    {
        Tint(isPressed ? pressed : defaultColor);
    }

    void Tint(Color color)
    {
        UIWidget widget = tweenTarget == null ? null : tweenTarget.GetComponent<UIWidget>();
        if (widget != null)
            widget.color = color;
    }
}
