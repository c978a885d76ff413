/*
 * Shows a detail panel for a selected item or pet: its name, its icon and its property text in a
 * scrollable view. The public Close, Check and Full flags are read every LateUpdate and mapped to
 * a PropertyPanelState. PropertyPanelCheck then tweens the panel parts and resizes the scroll
 * area, but only when that state changes. selectItem and selectItem_pet fill the content, store
 * the content height in scrollHeight and clear all three flags, so the next LateUpdate moves the
 * panel to Open. OnChangeClick toggles Full between Open and FullOpen.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIItemInfo : MonoBehaviour
{
    /// <summary>
    /// The order matters: PropertyPanelCheck compares states with &lt; Open and indexes two arrays
    /// by the numeric value (Non 0 to FullOpen 4). Because panelState starts as Non, the first
    /// LateUpdate always applies a layout.
    /// </summary>
    private enum PropertyPanelState
    {
        Non, Close, Check, Open, FullOpen,
    }

    [SerializeField]
    private GameObject itemIcon;
    [SerializeField]
    private UILabel itemName;
	[SerializeField]
    private UILabel itemCost;
    [SerializeField]
    private GameObject itemStar;
    [SerializeField]
    private UILabel itemInfo;

    [SerializeField]
    private GameObject itemProperty;

    private SystemTextManager systemTextManager_;
    /// <summary>
    /// Fetched lazily from the LocalizeManager singleton on first use; if the "as" cast yields
    /// null, the next access tries the fetch again.
    /// </summary>
    public SystemTextManager systemTextManager
    {
        get
        {
            if (systemTextManager_ == null)
            {
                systemTextManager_ = Singleton<LocalizeManager>.Instance.Get(LocalizeManager.LocalizeType.System) as SystemTextManager;
            }
            return systemTextManager_;
        }
    }

    private ItemTextManager itemTextManager_;
    public ItemTextManager itemTextManager
    {
        get
        {
            if (itemTextManager_ == null)
            {
                itemTextManager_ = Singleton<LocalizeManager>.Instance.Get(LocalizeManager.LocalizeType.Item) as ItemTextManager;
            }
            return itemTextManager_;
        }
    }



    private ItemPropertyTextManager itemPropertyManager;
    public ItemPropertyTextManager itemPropertyTextManager
    {
        get
        {
            if (itemPropertyManager == null)
            {
                itemPropertyManager = Singleton<LocalizeManager>.Instance.Get(LocalizeManager.LocalizeType.ItemProperty) as ItemPropertyTextManager;
            }
            return itemPropertyManager;
        }
    }
    [SerializeField]
	private GameObject itemListLeftAnchorObject;
	private UIIruna2Anchor itemListLeftAnchor;
	
    [SerializeField]
    private GameObject propertyPanelTop;
    [SerializeField]
    private UILabel propertyPanelItemLabel;
    [SerializeField]
    private UILabel propertyPanelNumLabel;
    [SerializeField]
    private UIIcon propertyPanelItemIcon;

    [SerializeField]
    private GameObject propertyPanelButton;
    [SerializeField]
    private UISprite propertyPanelButtonIcon;
    [SerializeField]
    private UILabel propertyPanelButtonLabel;

    [SerializeField]
    private GameObject propertyPanelBackground;
    [SerializeField]
    private GameObject propertyPanelTopObject;
    /* Modify for targeting - 2013/03/19 */
    [SerializeField]
    private UIScrollBar propertyPanelTextBar;
    /* Up to here - 2013/03/19 */

    public UIItemProperty propertyPanel { get; private set; }

    [SerializeField]
    private GameObject propertyPanelObject;
    [SerializeField]
    private Transform scrollTopBar, scrollBottomBar;
    /// <summary>
    /// Cached from scrollCamera on first access; PropertyPanelCheck and both select methods check
    /// it for null before sizing the scroll area.
    /// </summary>
    public UIIruna2Viewport scrollView
    {
        get
        {
            if (scrollView_ == null)
            {
                scrollView_ = scrollCamera.GetComponent<UIIruna2Viewport>();
            }
            return scrollView_;
        }
    }
    private UIIruna2Viewport scrollView_;
    [SerializeField]
    private Camera scrollCamera;
    private SpringPosition scrollSpringPosition;

    private PetNameTextManager petNameTextManager_;
    public PetNameTextManager petNameTextManager
    {
        get
        {
            if (petNameTextManager_ == null)
            {
                petNameTextManager_ = Singleton<LocalizeManager>.Instance.Get(LocalizeManager.LocalizeType.PetName) as PetNameTextManager;
            }
            return petNameTextManager_;
        }
    }

    /// <summary>
    /// Close starts true and wins over Check, and Check wins over Full, so the panel begins closed
    /// until a select method clears the flags.
    /// </summary>
    public bool Close = true;
    public bool Check, Full;

    private List<UILabel> itemPropertyText = new List<UILabel>();
    /// <summary>
    /// Content height returned by the property panel. PropertyPanelCheck lets it stretch the scroll
    /// area beyond the visible height.
    /// </summary>
    private float scrollHeight;
    private PropertyPanelState panelState;

    private void Start()
    {
    }

    /// <summary>
    /// Runs after other updates, so flag changes made during a frame take effect in that same
    /// frame.
    /// </summary>
    private void LateUpdate()
    {
        if (Close)
        {
            PropertyPanelCheck(PropertyPanelState.Close);
        }
        else if (Check)
        {
            PropertyPanelCheck(PropertyPanelState.Check);
        }
        else
        {
            PropertyPanelCheck(Full ? PropertyPanelState.FullOpen : PropertyPanelState.Open);
        }
    }

    /// <summary>
    /// Returning early on an unchanged state keeps the 0.1 s tweens from restarting every frame.
    /// </summary>
    private void PropertyPanelCheck(PropertyPanelState state)
    {
        if (panelState == state)
        {
            return;
        }
        panelState = state;
        /* Modify for targeting - 2013/03/19 */
        var visible = panelState < PropertyPanelState.Open ? 0 : (panelState == PropertyPanelState.Open ? 200 : 450);
        /* Up to here - 2013/03/19 */
        var xaxis = panelState == PropertyPanelState.Close ? -800 : 0;
        /* Modify for targeting - 2013/03/19 */
        int[] y = { 0, 0, 45, 245, 495 };
        /* Up to here - 2013/03/19 */

        TweenPosition.Begin(propertyPanelTop, 0.1f, Vector3.up * y[(int)panelState]);
        // Only Close moves the button to x = -800; every other state returns it to 0.
        TweenPosition.Begin(propertyPanelButton, 0.1f, new Vector3(xaxis, 0f, 0f));
        // The background's y scale is the visible height: 0 for Non, Close and Check, 200 for Open
        // and 450 for FullOpen.
        TweenScale.Begin(propertyPanelBackground, 0.1f, new Vector3(1f, visible, 0f));


        /* Modify for targeting - 2013/03/19 */
        propertyPanelButtonIcon.spriteName = panelState == PropertyPanelState.FullOpen ? "scrol_bar3_minus" : "scrol_bar3_plas";
        propertyPanelButtonIcon.MarkAsChanged();
        /* Up to here - 2013/03/19 */
        /* Modify for targeting - 2013/03/19 */
        TweenHeight.Begin(propertyPanelTextBar.background, 0.1f, visible - 10);
        // Both bar parts are 10 shorter than the visible height, e.g. 190 in Open.
        TweenHeight.Begin(propertyPanelTextBar.foreground, 0.1f, visible - 10);
        /* Up to here - 2013/03/19 */
        /* Modify for targeting - 2013/03/19 */
        TweenPosition.Begin(propertyPanelTextBar.gameObject, 0.1f, new Vector3(545f, visible - 5, 0f));
        /* Up to here - 2013/03/19 */

        propertyPanelTextBar.transform.localScale = visible > 0 ? Vector3.one : Vector3.zero;

        if (scrollView != null)
        {
            scrollView.topLeft.localPosition = Vector3.up * visible;
        }

        // The scroll area takes the larger of content and visible height, e.g. content 320 in Open
        // gives 320, while content 320 in FullOpen gives 450.
        var height = 0;
        if (scrollHeight > visible)
        {
            height = (int)scrollHeight;
        }
        else
        {
            height = visible;
        }

        if (scrollView != null)
        {
            scrollView.ScrollArea(Vector3.zero, new Vector2(0f, height));
        }
        scrollTopBar.localPosition = Vector3.up * 10;
        // The bottom bar sits 10 above the visible bottom edge, e.g. at -190 in Open.
        scrollBottomBar.localPosition = Vector3.down * (visible - 10);

        // Keeps the top object centred vertically on the visible area, e.g. y = 100 in Open.
        TweenPosition.Begin(propertyPanelTopObject, 0.1f, new Vector3(-270, visible * 0.5f, 0f));

        // Indexed by state: Check and Open show "DetailsOpen", FullOpen shows "DetailsClose", and
        // Non and Close use the empty key.
        string[] labelKeys = { string.Empty, string.Empty, "DetailsOpen", "DetailsOpen", "DetailsClose" };
        if (systemTextManager == null)
            ButtonLabel(string.Empty);
        else
            ButtonLabel(systemTextManager.Get(labelKeys[(int)panelState]));
    }

    /// <summary>
    /// Besides setting the text, resets the label's scale to one.
    /// </summary>
    public void ButtonLabel(string text)
    {
        propertyPanelButtonLabel.text = text;
        propertyPanelButtonLabel.transform.localScale = Vector3.one;
    }

    /// <summary>
    /// Fills the panel with a pet's name, icon and status parameters, then sizes the scroll area.
    /// The flags cleared here only change panelState at the next LateUpdate, so the visible height
    /// below still reflects the previous state. If that state was already Open, PropertyPanelCheck
    /// returns early and this method's own sizing is the only one applied.
    /// </summary>
    public void selectItem_pet(int petID)
    {
        Check = false;
        Close = false;
        Full = false;

		itemListLeftAnchor = itemListLeftAnchorObject.GetComponent<UIIruna2Anchor>();
		if (propertyPanelItemIcon != null)
		{
			propertyPanelItemIcon.IconEnabled = true;
		}
		
        if (propertyPanel == null)
        {
            propertyPanel = propertyPanelObject.GetComponent<UIItemProperty>();
        }

        TextManagerDataSingle petName = petNameTextManager.Get<TextManagerDataSingle>(petID);

        propertyPanelItemLabel.text = petName.GetText();
        propertyPanelItemLabel.transform.localScale = Vector3.one;
        propertyPanelItemIcon.PetIcon(petID);
        var info = string.Empty;

        // Each key-value pair becomes one line of property text. Both are cast to short, so they
        // must fit in its range to keep their values.
        var parameters = TargetableListManagerBase<PetMobManager>.Instance.PetStatusManager.GetParameters(petID);
        // The "ItemPanelPropertyPETEquip" text is used as a format string whose arguments are the
        // "ItemlType37" text and the number 2.
        info = string.Format(systemTextManager.Get("ItemPanelPropertyPETEquip"), systemTextManager.Get("ItemlType37"), 2);

        var propertyText = string.Empty;
        foreach (KeyValuePair<int, int> pair in parameters)
        {
            propertyText = propertyText + "\n" + UIItemProperty.AddCapProperty((short)pair.Key, (short)pair.Value, itemPropertyTextManager, systemTextManager);
        }
	    info += propertyText;

        // setPetInfo returns the content height, which PropertyPanelCheck reuses on later state
        // changes.
        scrollHeight = propertyPanel.setPetInfo(info);
        var visible = panelState < PropertyPanelState.Open ? 0 : (panelState == PropertyPanelState.Open ? 200 : 450);
        if (scrollHeight > visible)
        {
            visible = (int)scrollHeight;
        }

        if (scrollView != null)
        {
            scrollView.ScrollArea(Vector3.zero, new Vector2(0f, visible));
        }

        // stop spring to avoid weird movements
        if (scrollSpringPosition == null)
        {
            scrollSpringPosition = scrollView.GetComponent<SpringPosition>();
        }
        if (scrollSpringPosition != null)
        {
            scrollSpringPosition.enabled = false;
        }

        // open details on start
        scrollCamera.transform.localPosition = new Vector3(3000f, 0f);
    }

    /// <summary>
    /// Same flow as selectItem_pet, but the name comes from the item text and the property text and
    /// height come from CristaDBPropertys for the given level.
    /// </summary>
    public void selectItem(int ItemID, int level)
    {
        Check = false;
        Close = false;
        Full = false;

		itemListLeftAnchor = itemListLeftAnchorObject.GetComponent<UIIruna2Anchor>();
		if(propertyPanelItemIcon != null)
		{
			propertyPanelItemIcon.IconEnabled = true;
		}
		
        if (propertyPanel == null)
        {
            propertyPanel = propertyPanelObject.GetComponent<UIItemProperty>();
        }
        ItemTextManagerData item = itemTextManager.Get<ItemTextManagerData>(ItemID);

        propertyPanelItemLabel.text = item.GetName();
        propertyPanelItemLabel.transform.localScale = Vector3.one;
        propertyPanelItemIcon.ItemIcon(ItemID);
        // The height is kept in scrollHeight so a later Open or FullOpen can grow the scroll area
        // to fit the content.
        scrollHeight = propertyPanel.CristaDBPropertys(ItemID, level);

        var visible = panelState < PropertyPanelState.Open ? 0 : (panelState == PropertyPanelState.Open ? 200 : 450);
        if (scrollHeight > visible)
        {
            visible = (int)scrollHeight;
        }

        if (scrollView != null)
        {
            scrollView.ScrollArea(Vector3.zero, new Vector2(0f, visible));
        }

        // stop spring to avoid weird movements
        if (scrollSpringPosition == null)
        {
            scrollSpringPosition = scrollView.GetComponent<SpringPosition>();
        }
        if (scrollSpringPosition != null)
        {
            scrollSpringPosition.enabled = false;
        }

        // open details on start
        scrollCamera.transform.localPosition = new Vector3(3000f, 0f);
    }

    /// <summary>
    /// True only for the two crista item types, MagicCristaNormal and OrbMagicCrista.
    /// </summary>
    public bool CheckCristaItem(ItemDBData.ItemType type)
    {
        return (type == ItemDBData.ItemType.MagicCristaNormal || type == ItemDBData.ItemType.OrbMagicCrista);
    }

    /// <summary>
    /// Toggling Full only changes the layout while Close and Check are both false, switching
    /// between Open (200) and FullOpen (450) at the next LateUpdate.
    /// </summary>
    private void OnChangeClick()
    {
        Full = !Full;
    }
}
