/*
 * Builds the pet bag screen in code and registers that builder for the PetBagView panel path.
 * Build creates the root with UIPetItemBagManager, then makes each child and gives it to one of
 * the manager's fields by the field's name through ViewUtil.Set. Anchor, AnchorButton and
 * SendButton are the shared steps: an anchored child, a command button inside such an anchor, and
 * a press that calls a manager method with an int argument.
 */
using UnityEngine;

/// <summary>
/// The pet bag screen (state PetBagView): UIPetItemBagManager with the pet's name and arrows
/// (OnChangePet 0/1), the put in / take out toggle, four side bag icons, the lock panel, the command
/// anchors with their buttons (their place off the screen, 1000 to the left; shown at Vector3.right
/// * 1000 from it), and the templates the
/// popups copy: the sort check box and icon and the two buttons of the new-slot choice
/// (PopUpSelectWindowData 0: orb shop, 1: buy the slot).
/// </summary>
public static class PetBagView
{
    public static void Register()
    {
        Resources.Register(UIMainManager.PanelPath + UIActiveState.PetBagView, Build);
    }

    private static GameObject Build()
    {
        GameObject root = new GameObject("UIPetItemBag");
        UIPetItemBagManager bag = root.AddComponent<UIPetItemBagManager>();
        ViewUtil.Set(bag, "petBagPetNameLable", RankingView.Label(root, "PetName", null));
        // Both arrows call OnChangePet on the root; the only difference between them is the int
        // they send, 0 for the left one and 1 for the right one.
        SendButton(root, "PetLeftButton", root, "OnChangePet", 0);
        SendButton(root, "PetRightButton", root, "OnChangePet", 1);
        ViewUtil.Set(bag, "putInOutLable", RankingView.Label(ViewUtil.Button(root, "PutInOutButton", root, "OnPutInOutChange"), "Label", null));

        // Four side icons, each asked of ViewUtil.Child under the same name BagIcon and given its
        // own UIBagIcon and label; the manager receives them as one array, in creation order.
        GameObject[] icons = new GameObject[4];
        for (int i = 0; i < icons.Length; i++)
        {
            icons[i] = ViewUtil.Child(root, "BagIcon");
            ViewUtil.Set(icons[i].AddComponent<UIBagIcon>(), "label", RankingView.Label(icons[i], "Label", null));
        }
        ViewUtil.Set(bag, "bagIconObject", icons);
        GameObject lockPanel = ViewUtil.Child(root, "LockPanel");
        ViewUtil.Set(bag, "lockPanelCollider", lockPanel.AddComponent<BoxCollider>());

        // These two anchors carry only UIIruna2Anchor; the command anchors made by AnchorButton
        // below also start at -1000 on x.
        ViewUtil.Set(bag, "bagButtonAnchorObejct", Anchor(root, "BagButtonAnchor"));
        ViewUtil.Set(bag, "bagPanelAnchorObejct", Anchor(root, "BagPanelAnchor"));
        ViewUtil.Set(bag, "moveButtonLabel", RankingView.Label(AnchorButton(bag, "moveButtonAnchorObejct", "Move", "OnMovePutInOutAction"), "Label", null));
        AnchorButton(bag, "equipButtonAnchorObejct", "Equip", "CallBackEquipItem");
        AnchorButton(bag, "deleteButtonAnchorObejct", "Delete", "OnDeleteItem");
        AnchorButton(bag, "sortButtonAnchorObejct", "Sort", "OnSortItem");
        ViewUtil.Set(bag, "changeButtonLabel", RankingView.Label(AnchorButton(bag, "changeButtonAnchorObejct", "Change", "OnChangeCommand"), "Label", null));
        // Unlike the other command buttons, Select's label is not passed on; only its Icon sprite
        // is, starting as selectbutton_1.
        GameObject select = AnchorButton(bag, "m_SelectButtonAnchorObject", "Select", "OnMultiSelect");
        UISprite multiIcon = ViewUtil.Child(select, "Icon").AddComponent<UISprite>();
        multiIcon.spriteName = "selectbutton_1";
        ViewUtil.Set(bag, "m_MultiButtonIcon", multiIcon);
        GameObject lockButton = AnchorButton(bag, "lockButtonAnchorObejct", "Lock", "OnLockCommand");
        ViewUtil.Set(bag, "lockButtonLabel", RankingView.Label(lockButton, "Label", null));
        ViewUtil.Set(bag, "lockButtonIcon", ViewUtil.Child(lockButton, "Icon").AddComponent<UISprite>());

        // Templates is made inactive, so the check box, sort icon and buy buttons beneath it stay
        // hidden while the manager holds them as models.
        GameObject templates = ViewUtil.Child(root, "Templates");
        templates.SetActive(false);
        GameObject checkBox = ViewUtil.Child(templates, "SortCheckBox");
        checkBox.AddComponent<BoxCollider>();
        checkBox.AddComponent<UILabel>();
        ViewUtil.Child(checkBox, "Check").AddComponent<UISprite>().spriteName = "check";
        ViewUtil.Set(bag, "sortCheckBox", checkBox);
        GameObject sortIcon = ViewUtil.Child(templates, "SortIcon");
        sortIcon.AddComponent<UISprite>().spriteName = "icon_sort";
        ViewUtil.Set(bag, "sortIconObject", sortIcon);
        // Here the third argument of RankingView.Label is a text key, where every other call in
        // this file passes null.
        RankingView.Label(SendButton(templates, "BuyOrbButton", root, "PopUpSelectWindowData", 0), "Label", "MapPanelRestItemAddBuyOrbNum");
        RankingView.Label(SendButton(templates, "BuySlotButton", root, "PopUpSelectWindowData", 1), "Label", "BuyNewItemSlot");
        // SendButton's result went straight into RankingView.Label, so both buy buttons are looked
        // up again by name; Transform.Find returns the first direct child with that name, so these
        // names must stay unique under Templates.
        ViewUtil.Set(bag, "buyNewSlotOrbButton", templates.transform.Find("BuyOrbButton").gameObject);
        ViewUtil.Set(bag, "buyNewSlotCourseButton", templates.transform.Find("BuySlotButton").gameObject);
        return root;
    }

    private static GameObject Anchor(GameObject root, string name)
    {
        GameObject anchor = ViewUtil.Child(root, name);
        anchor.AddComponent<UIIruna2Anchor>();
        return anchor;
    }

    /// <summary>A command button (NAMEButton, sending functionName) in its anchor (NAMEButtonAnchor), set in field.</summary>
    private static GameObject AnchorButton(UIPetItemBagManager bag, string field, string name, string functionName)
    {
        GameObject anchor = Anchor(bag.gameObject, name + "ButtonAnchor");
        anchor.transform.localPosition = Vector3.left * 1000f;
        ViewUtil.Set(bag, field, anchor);
        // The button sends to the bag's own object, the one holding UIPetItemBagManager, not to
        // the anchor.
        return ViewUtil.Button(anchor, name + "Button", bag.gameObject, functionName);
    }

    private static GameObject SendButton(GameObject parent, string name, GameObject target, string functionName, int param)
    {
        GameObject button = ViewUtil.Child(parent, name);
        // The collider lets the button receive presses; UIButtonSendMessage is then set up with
        // the target, the method name and the int param.
        button.AddComponent<BoxCollider>();
        UIButtonSendMessage message = button.AddComponent<UIButtonSendMessage>();
        message.target = target;
        message.functionName = functionName;
        message.SendParam = param;
        return button;
    }
}
