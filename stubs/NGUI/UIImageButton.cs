// Small replacement of NGUI's UIImageButton (NGUI is not available here): the sprite it shows and
// whether it takes clicks (its collider).
using UnityEngine;

public class UIImageButton : MonoBehaviour
{
    public UISprite target;
    public string normalSprite;

    public bool isEnabled
    {
        get { return GetComponent<Collider>().enabled; }
        set { GetComponent<Collider>().enabled = value; }
    }
}
