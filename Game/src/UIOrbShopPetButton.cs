/*
 * Drives a grid panel from presses on this object. The press callback sets two flags, and Update
 * checks them against the first touch's phase: a beginning touch starts the move and an ending
 * touch reverses it.
 */
using UnityEngine;

public class UIOrbShopPetButton : MonoBehaviour {

    [SerializeField]
    private UIIruna2AnchorSimple griadPanel;

    private bool isClickDown;
    private bool isClickUp;

    void Start()
    {
        UIEventListener.Get(gameObject).onPress = Click;
    }

    void Update()
    {
        if (Input.touchCount > 0)
        {
            if (Input.GetTouch(0).phase == TouchPhase.Ended)
            {
                // Ended is checked before Began, and clearing both flags here also drops a start
                // that has not run yet.
                if (isClickUp)
                {
                    griadPanel.ReverseMove();
                    isClickUp = false;
                    isClickDown = false;
                }
            }
        }
        if (Input.touchCount > 0)
        {
            if (Input.GetTouch(0).phase == TouchPhase.Began)
            {
                if (isClickDown)
                {
                    griadPanel.StartMove();
                    isClickDown = false;
                }
            }
        }
    }
    /// <summary>
    /// isPress is ignored, so pressing and releasing both set the flags.
    /// </summary>
    void Click(GameObject obj, bool isPress)
    {
        isClickDown = true; 
        isClickUp = true;
    }
}
