using UnityEngine;

/// <summary>
/// The equipment screen: one slot button per equipment slot, indexed by ItemDBData.EquipType, and
/// the smithing button.
/// </summary>
public class UIEquipMainManager : UIBasePanel
{
    [SerializeField]
    private GameObject[] equipSlotButtonObject = new GameObject[11];

    public GameObject smithingBtn;

    public GameObject[] getequipSlotButtonObject()
    {
        return equipSlotButtonObject;
    }

    public GameObject getequipSlotButtonBody()
    {
        return equipSlotButtonObject[(int)ItemDBData.EquipType.Body];
    }
}
