using UnityEngine;

public class UIWorldMapTransmit : MonoBehaviour {
    public enum TransmitButtonState
    { 
        SetTransmit,
        Transmit,
    }
    private TransmitButtonState buttonState;
    /// <summary>
    /// -1 stands for no field chosen until FieldId is assigned.
    /// </summary>
    private int fieldId = -1;

    public TransmitButtonState ButtonState
    {
        get { return buttonState; }
        set { buttonState = value; }
    }

    public int FieldId
    {
        get { return fieldId; }
        set { fieldId = value; }
    }



    // Use this for initialization
    void Awake()
    {
        // Set in Awake, which runs before any Start, so other scripts reading ButtonState in their
        // Start already see SetTransmit.
        buttonState = TransmitButtonState.SetTransmit;
    }

    // Update is called once per frame
    void Update()
    {

    }

}
