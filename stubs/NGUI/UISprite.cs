// Small replacement of NGUI's UISprite (NGUI is not available here): the sprite's name in its
// atlas; missing art is a blank placeholder, so only the name is kept.
using UnityEngine;

public class UISprite : UIWidget
{
    [SerializeField]
    private string mSpriteName = string.Empty;

    public string spriteName
    {
        get { return mSpriteName; }
        set
        {
            mSpriteName = value ?? string.Empty;
            MarkAsChanged();
        }
    }
}
