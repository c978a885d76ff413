using UnityEngine;

/// <summary>A side icon of a bag not on screen: its letter and how full it is.</summary>
public class UIBagIcon : MonoBehaviour
{
    [SerializeField]
    private UILabel label;

    public void Initialize(int bagIndex, int itemCount, int capacity)
    {
        label.text = (char)('A' + bagIndex) + " " + itemCount + "/" + capacity;
    }
}
