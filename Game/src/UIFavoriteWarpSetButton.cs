using UnityEngine;

public class UIFavoriteWarpSetButton : MonoBehaviour {
    public enum setButtonState
    { 
        Set,
        Clear,
    }
    private setButtonState state;
    public setButtonState State
    {
        get { return state; }
        set { state = value; }
    }



    // Use this for initialization
    void Start()
    {
        // Every button starts in Set mode on enabling, whatever State was assigned before Start
        // ran.
        state = setButtonState.Set;
    }

    // Update is called once per frame
    void Update()
    {
    }

}
