// Small replacement of NGUI's UIScrollBar (NGUI is not available here): its two widgets.
using UnityEngine;

public class UIScrollBar : MonoBehaviour
{
    public UIWidget background;
    public UIWidget foreground;
}
