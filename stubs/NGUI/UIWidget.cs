// Small replacement of NGUI's UIWidget (NGUI is not available here): depth, size, colour and
// pivot of a drawn element; nothing is drawn.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public enum Pivot
    {
        TopLeft,
        Top,
        TopRight,
        Left,
        Center,
        Right,
        BottomLeft,
        Bottom,
        BottomRight,
    }

    public Color color = Color.white;
    public Pivot pivot = Pivot.Center;
    [SerializeField]
    protected int mDepth;
    [SerializeField]
    protected int mWidth = 100;
    [SerializeField]
    protected int mHeight = 100;
    private int changes;

    public int depth
    {
        get { return mDepth; }
        set { mDepth = value; }
    }

    public virtual int width
    {
        get { return mWidth; }
        set { mWidth = value; }
    }

    public virtual int height
    {
        get { return mHeight; }
        set { mHeight = value; }
    }

    public float alpha
    {
        get { return color.a; }
        set { color.a = value; }
    }

    public Vector2 localSize { get { return new Vector2(width, height); } }

    public void MarkAsChanged()
    {
        changes++;
    }
}
