// Small replacement of NGUI's UILabel (NGUI is not available here): the text; its height follows
// the number of lines, one line a font size, as NGUI's resizing label does.
using UnityEngine;

public class UILabel : UIWidget
{
    [SerializeField]
    private string mText = string.Empty;
    public int fontSize = 20;

    public string text
    {
        get { return mText; }
        set
        {
            mText = value ?? string.Empty;
            MarkAsChanged();
        }
    }

    public override int height
    {
        get
        {
            int lines = mText.Length == 0 ? 1 : mText.Split('\n').Length;
            return Mathf.Max(mHeight, lines * fontSize);
        }
        set { mHeight = value; }
    }
}
