using UnityEngine;

/// <summary>
/// A slot of an item list: the item's icon, its count, the equip and lock marks, the select frame and
/// mark; or the button that buys a new slot. A press and release on a slot that holds something go
/// to its manager; an empty slot takes none.
/// </summary>
public class UIItemPanelButton : MonoBehaviour
{
    public enum ItemButtonTypes
    {
        Item,
        NewSlot,
    }

    [SerializeField]
    private UIIcon icon;
    [SerializeField]
    private UILabel countLabel;
    [SerializeField]
    private UISprite equipMark;
    [SerializeField]
    private UISprite lockMark;
    [SerializeField]
    private UISprite selectFrame;
    [SerializeField]
    private UISprite selectIcon;

    private UIIItemPanelManager manager;

    public ItemData ItemData { get; private set; }

    public int LocationId { get; private set; }

    public ItemButtonTypes ItemButtonType { get; private set; }

    public bool IsLock { get { return ItemData != null && ItemData.IsLock; } }

    public void Initialize(ItemData itemData, UIIItemPanelManager manager)
    {
        this.manager = manager;
        ItemButtonType = ItemButtonTypes.Item;
        ItemUpdateCheck(itemData);
    }

    public void InitializeAddSlot(UIIItemPanelManager manager)
    {
        Clear();
        this.manager = manager;
        ItemButtonType = ItemButtonTypes.NewSlot;
        icon.IconEnabled = true;
        icon.SetIcon("bag_add_slot");
    }

    /// <summary>Empties the slot.</summary>
    public void Clear()
    {
        ItemButtonType = ItemButtonTypes.Item;
        ItemUpdateCheck(null);
    }

    /// <summary>Empties the slot and stops it taking presses.</summary>
    public void Close()
    {
        Clear();
        SetEnable(false);
    }

    public void SetEnable(bool enable)
    {
        GetComponent<Collider>().enabled = enable;
    }

    public void SetLocationId(int locationId)
    {
        LocationId = locationId;
    }

    public void EquipCheck(bool equip)
    {
        equipMark.enabled = equip;
    }

    /// <summary>Shows itemData in the slot (icon, count, lock mark); null empties it.</summary>
    public void ItemUpdateCheck(ItemData itemData)
    {
        ItemData = itemData;
        icon.IconEnabled = itemData != null;
        if (itemData != null)
            icon.ItemIcon(itemData.Id);
        countLabel.enabled = itemData != null && itemData.Count > 1;
        countLabel.text = itemData != null ? itemData.Count.ToString() : string.Empty;
        lockMark.enabled = IsLock;
        if (itemData == null)
        {
            EquipCheck(false);
            DeSelect();
        }
    }

    public void Select()
    {
        selectFrame.enabled = true;
    }

    public void DeSelect()
    {
        selectFrame.enabled = false;
        selectIcon.enabled = false;
    }

    /// <summary>Shows itemData with the mark spriteName on it (unless hide).</summary>
    public void SetSelectIcon(string spriteName, bool hide, ItemData itemData)
    {
        ItemUpdateCheck(itemData);
        selectIcon.spriteName = spriteName;
        selectIcon.enabled = !hide;
    }

    /// <summary>True when this slot lies within range of position (a drop on it).</summary>
    public bool DragCheck(Vector3 position, float range)
    {
        return Vector3.Distance(transform.position, position) < range;
    }

    void OnPress(bool pressed)
    {
        if (manager == null || (ItemData == null && ItemButtonType != ItemButtonTypes.NewSlot))
            return;
        if (pressed)
            manager.OnPress(this);
        else
            manager.OnRelease(this);
    }
}
