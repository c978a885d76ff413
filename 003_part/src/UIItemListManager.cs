using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The item list of the equipment screens: a button per listed item, in list order, and the enter
/// button that confirms the chosen one.
/// </summary>
public class UIItemListManager : MonoBehaviour
{
    [SerializeField]
    private List<GameObject> buttonLists = new List<GameObject>();

    public GameObject enterBtn;

    public List<GameObject> getbuttonLists()
    {
        return buttonLists;
    }
}
