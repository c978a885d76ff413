/*
 * Drives an item bag grid and the detail panel beside it. ItemListButtonCreate clones a template
 * button into a four-column grid sized by itemPanelNum. The ItemPanelButton, NewSlotPanelButton
 * and ButtonActiveLimit methods fill, map and show slots by location ID. Each LateUpdate picks a
 * panel state: from proState in the pet menu, or from the public Close, Check and Full flags
 * elsewhere. PropertyPanelCheck tweens the panel, the bar and the scroll area to match, but only
 * when that state changes. SelectItem fills the detail panel for one item and resizes the scroll
 * area to fit its text.
 */
using UnityEngine;
using System.Collections.Generic;
using Toram.Common.Items;

public class UIPetItemListManager : MonoBehaviour
{
	/// <summary>
	/// The numeric order matters, because PropertyPanelCheck compares states against Open and
	/// indexes two five-entry arrays by the state's value.
	/// </summary>
	enum PropertyPanelState
	{
		Non,
		Close,
		Check,
		Open,
		FullOpen,
	}
	
	UIIItemPanelManager manager;
	
	ItemTextManager itemTextManager;
	SystemTextManager systemTextManager;
	
	UIItemPanelButton[] buttonListS;
	/// <summary>
	/// The slot count, used both as the button array length and as the modulus that maps location
	/// IDs onto buttons.
	/// </summary>
	int itemPanelNum = ItemManager.BagSize;

	[SerializeField]
	private GameObject baseButton;
	
	[SerializeField]
	private UILabel bagNameLabel;
	
	[SerializeField]
	private UISprite itemListPanelBackSprite;

	[SerializeField]
	private GameObject rightAnchorObject;
	public GameObject RightAnchorObject { get { return rightAnchorObject; } }
	
	/// <summary>
	/// Read each LateUpdate outside the pet menu, with priority Close, then Check, then Full, and
	/// otherwise Open.
	/// </summary>
	public bool Close = true;
	public bool Check;
	public bool Full;
	/// <summary>
	/// Starts as Non, so the first PropertyPanelCheck call always differs from it and applies its
	/// layout.
	/// </summary>
	PropertyPanelState panelState;
	/// <summary>
	/// The target state used only while the pet menu is active; OnChangeClick and OnPetItemClick
	/// set it.
	/// </summary>
	PropertyPanelState proState = PropertyPanelState.Close;
	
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
	
	[SerializeField]
	private UIScrollBar propertyPanelTextBar;
	[SerializeField]
	private Transform scrollTopBar;
	[SerializeField]
	private Transform scrollBottomBar;
	
	[SerializeField]
	Camera scrollCamera;
	public bool IsActiveScrollText
	{
		set
		{
			if (scrollCamera != null && scrollCamera.gameObject != null)
			{
				scrollCamera.gameObject.SetActive(value);
			}
		}
	}
	UIIruna2Viewport scrollView;
	SpringPosition scrollSpringPosition;
	
	[SerializeField]
	private GameObject propertyPanelObject;

	public UIItemProperty propertyPanel { get; private set; }
	/// <summary>
	/// The content height reported by the property panel for the selected item; the scroll area
	/// uses the larger of this and the panel height.
	/// </summary>
	float scrollHeight;
	
	[SerializeField]
	private GameObject leftAnchorObject;
	public GameObject LeftAnchorObject { get { return leftAnchorObject; } }
	
	void Awake()
	{
		propertyPanel = propertyPanelObject.GetComponent<UIItemProperty>();
	}
	
	/// <summary>
	/// Reads systemTextManager, which Initialize sets, so Initialize must run before Start.
	/// </summary>
	void Start()
	{
		//PetListボタン用のコール
		PropertyTopLabelName(systemTextManager.Get("QuestPanelSelect"));
	}
	
	void LateUpdate()
	{
		if (Singleton<UIMainManager>.Instance.ActiveState == UIActiveState.PetMenu)
		{
			PropertyPanelCheck(proState);
			return;
		}
        
		if (Close)
		{
			PropertyPanelCheck(PropertyPanelState.Close);
		}
		else
		{
			if (Check)
				PropertyPanelCheck(PropertyPanelState.Check);
			else if (Full)
			{
                PropertyPanelCheck(PropertyPanelState.FullOpen);
            }
			else
				PropertyPanelCheck(PropertyPanelState.Open);
		}
	}
	
	public void Initialize(UIIItemPanelManager manager)
	{
		Initialize(manager, ItemManager.BagSize);
	}
	
	// スタート時にオブジェクトのイニシャライズ処理
	public void Initialize(UIIItemPanelManager manager, int itemNum)
	{
		this.manager = manager;
		this.itemPanelNum = itemNum;
		// Buttons are built before the text managers are looked up; if they already exist,
		// ItemListButtonCreate keeps them as they are.
		ItemListButtonCreate();
		
		itemTextManager = (ItemTextManager)Singleton<LocalizeManager>.Instance.Get(LocalizeManager.LocalizeType.Item);
		systemTextManager = (SystemTextManager)Singleton<LocalizeManager>.Instance.Get(LocalizeManager.LocalizeType.System);
		
		// PropertyPanelCheck and SelectItem use this viewport to size the scroll area.
		scrollView = scrollCamera.GetComponent<UIIruna2Viewport>();
	}
	
	public void ItemPanelVacancyButton(int visibleSlots)
	{
		if (buttonListS == null)
		{
			ItemListButtonCreate();
		}
		// Slots with index below visibleSlots are shown and emptied; the rest are hidden.
		for(int a = 0; a < itemPanelNum; a++)
		{
			buttonListS[a].Clear();
			buttonListS[a].gameObject.SetActive(visibleSlots > a);
			buttonListS[a].SetEnable(true);
		}
	}
	
	public void Clear()
	{
		if (buttonListS != null)
		{
			foreach(UIItemPanelButton button in buttonListS)
			{
				button.Clear();
			}
		}
    }

	public void CloseButton()
	{
		if (buttonListS != null)
		{
			foreach(UIItemPanelButton button in buttonListS)
			{
				button.Close();
			}
		}
	}
	
	public void SetBagName(string text)
	{
		if (bagNameLabel != null)
			bagNameLabel.text = text;
	}
	
	public void SetBagListPanelColor(Color color)
	{
		itemListPanelBackSprite.color = color;
	}
	
	public void ItemPanelButton(int locationId, ItemData data)
	{
		ItemPanelButton(locationId, data, true);
	}

	public void ItemPanelButton(int locationId, ItemData data, bool enabled)
	{
		if (buttonListS == null)
		{
			ItemListButtonCreate();
		}
		if (data != null)
		{
			// Location IDs wrap onto the grid: with 20 slots, ID 23 fills button 3. Null data
			// leaves the slot untouched.
			locationId = locationId % itemPanelNum;
			buttonListS[locationId].Initialize(data, manager);
			buttonListS[locationId].SetEnable(enabled);
			buttonListS[locationId].SetLocationId(locationId);
		}
	}

	public void NewSlotPanelButton(int locationId)
	{
		if (buttonListS == null)
		{
			ItemListButtonCreate();
		}

		locationId = locationId % itemPanelNum;
		buttonListS[locationId].InitializeAddSlot(manager);
		buttonListS[locationId].SetEnable(true);
		buttonListS[locationId].SetLocationId(locationId);

		// Shows every slot up to and including the add-slot button and hides the rest, so an add
		// slot at 7 leaves slots 0 to 7 visible.
		ButtonActiveLimit(locationId + 1);
	}

	public void ItemListButtonCreate()
	{
		if (buttonListS != null)
		{
			return;
		}
		
		buttonListS = new UIItemPanelButton[itemPanelNum];
		// The template is active only while cloning, so the clones start active; it is then hidden
		// again so it never shows in the grid.
		baseButton.SetActive(true);
		Transform parent = baseButton.transform.parent;
		for (int a = 0; a < itemPanelNum; a++)
		{
			GameObject button = Instantiate(baseButton);
			button.transform.parent = parent;
			button.transform.localScale = Vector3.one;
			// Four columns 122 units apart, with rows going downward; slot 5 lands at (122, -122).
			button.transform.localPosition = new Vector3((float)(a % 4) * 122.0f, -(float)(a / 4) * 122.0f, 0);
			buttonListS[a] = button.GetComponent<UIItemPanelButton>();
			buttonListS[a].Clear();
			buttonListS[a].SetLocationId(a);
		}
		baseButton.SetActive(false);
	}

	public UIItemPanelButton[] GetItemButtons()
	{
		return buttonListS;
	}
	
	public void ItemPanelButtonEquipCheck(int locationId, bool equipped)
	{
		locationId = locationId % itemPanelNum;
		buttonListS[locationId].EquipCheck(equipped);
	}
	
	//アイテムのパネルを個数制限するメソッド
	public void ButtonActiveLimit(int itemNum)
	{
		int count = 0;
		foreach(UIItemPanelButton button in buttonListS)
		{
			// The first itemNum buttons are shown, and an itemNum of 0 hides all of them.
			if (count > itemNum - 1)
			{
				button.transform.gameObject.SetActive(false);
			}
			else
			{
				button.transform.gameObject.SetActive(true);
			}
			count++;
		}
	}

	public int ItemDragListCheck(UIItemPanelButton select)
	{
		foreach (UIItemPanelButton button in buttonListS)
		{
			// Skips the dragged item's own slot, matched by Uuid, and any slot whose location ID
			// is -1.
			if ((button.ItemData != null && button.ItemData.Uuid == select.ItemData.Uuid) || button.LocationId == -1)
			{
				continue;
			}
			// Returns the first remaining slot within 100 units of the drag; -1 means no slot was
			// hit.
			if (select.DragCheck(button.transform.position, 100f))
			{
				return button.LocationId;
			}
		}
		return -1;
	}

	/// <summary>
	/// 左ボタン入力
	/// </summary>
	void OnLeftButtonClick()
	{
		//倉庫にあづけていたら、遷移はしない。バグ対応　20130710
		if (!UIPetItemBagManager.Instance.m_bConnectStorage)
			manager.OnLeftButtonClick();

		// Full is cleared whether or not the page change was forwarded, so LateUpdate then picks
		// one of the other states.
		if (Full)
			Full = false;
	}
	
	/// <summary>
	/// 右ボタン入力
	/// </summary>
	void OnRightButtonClick()
	{
		//倉庫にあづけていたら、遷移はしない。バグ対応　20130710
		if (!UIPetItemBagManager.Instance.m_bConnectStorage)
			manager.OnRightButtonClick();

		if (Full)
			Full = false;
	}
	
	/// <summary>
	/// アイテム情報パネル状態切り替え
	/// </summary>
	void PropertyPanelCheck(PropertyPanelState state)
	{
		// Repeated calls with the same state do nothing, so LateUpdate can call this every frame
		// without restarting the tweens.
		if (panelState == state)
		{
			return;
		}

		panelState = state;
		
		// The panel height is 0 for Non, Close and Check, 200 for Open and 450 for FullOpen. Only
		// Close slides the expand button 800 units to the left.
		int target = panelState < PropertyPanelState.Open ? 0 : panelState == PropertyPanelState.Open ? 200 : 450;
		int buttonOffset = panelState != PropertyPanelState.Close ? 0 : 800;

		// 配列内の値にはリスト上端までの距離を示す。
		int[] itemPanelPositionYs = {0, 0, 45, 245, 495};

		// The top bar height for each state is 45 for Check, 245 for Open and 495 for FullOpen,
		// each 45 above the panel height.
		TweenPosition.Begin(propertyPanelTop, 0.1f, Vector3.up * itemPanelPositionYs[(int)panelState]);
		TweenPosition.Begin(propertyPanelButton, 0.1f, new Vector3(-buttonOffset, 0, 0));
		TweenScale.Begin(propertyPanelBackground, 0.1f, new Vector3(1, target, 0));
		
		propertyPanelButtonIcon.spriteName = panelState == PropertyPanelState.FullOpen ? "scrol_bar3_minus" : "scrol_bar3_plas";
		propertyPanelButtonIcon.MarkAsChanged();

		TweenHeight.Begin(propertyPanelTextBar.background, 0.1f, target - 10);
		TweenHeight.Begin(propertyPanelTextBar.foreground, 0.1f, target - 10);
		TweenPosition.Begin(propertyPanelTextBar.gameObject, 0.1f, new Vector3(545, target - 5, 0));
		// The text scroll bar is hidden with a zero scale while the panel is collapsed.
		propertyPanelTextBar.transform.localScale = target > 0 ? Vector3.one : Vector3.zero;

		if (scrollView != null)
		{
			scrollView.topLeft.localPosition = Vector3.up * target;
		}

		// The scroll area is the larger of the content height and the panel height: 320 units of
		// text give 320 in Open and 450 in FullOpen.
		int scrollAreaHeight = 0;
		if (scrollHeight > target)
		{
			scrollAreaHeight = (int)scrollHeight;
		}
		else
		{
			scrollAreaHeight = target;
		}

		if (scrollView != null)
		{
			scrollView.ScrollArea(Vector3.zero, new Vector2(0, scrollAreaHeight));
		}

		scrollTopBar.localPosition = Vector3.up * 10;
		scrollBottomBar.localPosition = Vector3.down * (target - 10);
		
		// In the pet menu the top object stays far to the left and only moves up or down with the
		// panel, parking lower when collapsed. Elsewhere it follows half the panel height.
		if (Singleton<UIMainManager>.Instance.ActiveState == UIActiveState.PetMenu)
		{
			if (target > 0)
			{
				TweenPosition.Begin(propertyPanelTopObject, 0.1f, new Vector3(-2486, -53, 0));
			}
			else
			{
				TweenPosition.Begin(propertyPanelTopObject, 0.1f, new Vector3(-2486, -800, 0));
			}
		}
		else
		{
			TweenPosition.Begin(propertyPanelTopObject, 0.1f, new Vector3(-270, target * 0.5f, 0));
		}
		// Label keys for each state; Non and Close map to an empty key.
		string[] panelText =
		{"", "", "DetailsOpen", "DetailsOpen", "DetailsClose"}
		;
		//テキスト切り替え
		if (systemTextManager == null)
		{
			if (Singleton<UIMainManager>.Instance.ActiveState == UIActiveState.PetMenu)
			{
				ButtonLabel("收疊");
			}
			else
			{
				ButtonLabel(string.Empty);
			}
		}
		else
		{
			ButtonLabel(systemTextManager.Get(panelText[(int)panelState]));
		}
	}
	
	/// <summary>
	/// プロパティパネルの名前
	/// </summary>
	void PropertyTopLabelName(string text)
	{
		propertyPanelItemLabel.text = text;
		propertyPanelItemLabel.transform.localScale = Vector3.one;
	}
	
	public void SelectItem(ItemData itemData)
	{
		if (propertyPanelItemIcon != null)
		{
			propertyPanelItemIcon.IconEnabled = true;
		}
		
		if (propertyPanel == null)
		{
			propertyPanel = propertyPanelObject.GetComponent<UIItemProperty>();
		}
		
		// Needs itemTextManager, which only Initialize sets.
		ItemTextManagerData data = itemTextManager.Get<ItemTextManagerData>(itemData.Id);
		propertyPanelItemLabel.text = data.GetName();
		propertyPanelItemLabel.transform.localScale = Vector3.one;

		if (itemData.IsEquip)
		{
			propertyPanelItemIcon.EquipIcon((ItemType)itemData.Type, itemData.Ability);
			if (UIItemListManager.CheckAvatarEquipItem((ItemDBData.ItemType)itemData.Type))
			{
				scrollHeight = propertyPanel.AvatarEquipPropertys(itemData);
			}
			else
			{
				scrollHeight = propertyPanel.WeaponPropertys(itemData);
			}
			propertyPanelNumLabel.enabled = false;
		}
		else
		{
			propertyPanelItemIcon.ItemIcon(itemData.Id);
			if (UIItemListManager.CheckCristaItem((ItemDBData.ItemType)itemData.Type))
			{
				scrollHeight = propertyPanel.CristaPropertys(itemData);
			}
			else
			{
				scrollHeight = propertyPanel.ItemPropertys(itemData);
			}
			
			ItemDBData masterItem = Singleton<MasterItemDataManager>.Instance.GetMasterItemData(itemData.Id);
			
			// The count label is hidden for items that don't stack or when only one is held.
			if(masterItem.Stack == 1 || itemData.Count == 1)
			{
				propertyPanelNumLabel.enabled = false;
			}
			else
			{
				propertyPanelNumLabel.enabled = true;
				propertyPanelNumLabel.text = string.Format(systemTextManager.Get("ItemNum"), itemData.Count);
				propertyPanelNumLabel.transform.localScale = Vector3.one;
			}
		}
		// Uses the same height rule as PropertyPanelCheck, raised to the content height when that
		// is taller.
		int target = panelState < PropertyPanelState.Open ? 0 : panelState == PropertyPanelState.Open ? 200 : 450;
		if (scrollHeight > target)
		{
			target = (int)scrollHeight;
		}
		if (scrollView != null)
		{
			scrollView.ScrollArea(Vector3.zero, new Vector2(0, target));
		}

		if (scrollSpringPosition == null)
		{
			// The spring component is cached on first use; scrollView must already be set at this
			// point.
			scrollSpringPosition = scrollView.GetComponent<SpringPosition>();
		}
		//ビューポートのスプリングポジションとめないと、画面＋スクロールの合併時に表示がバグる。
		if (scrollSpringPosition != null)
		{
			scrollSpringPosition.enabled = false;
		}
		// Resets the scroll camera to a fixed local position each time an item is selected.
		scrollCamera.transform.localPosition = new Vector3(2000, 0);
		scrollBottomBar.localPosition = Vector3.down * (target - 10);
	}
	
	//PropertyPanel
	public void TopLabel(string text)
	{
		// Clears the item icon and the count so that only the given title shows.
		propertyPanelItemIcon.IconEnabled = false;
		propertyPanelNumLabel.enabled = false;
		
		propertyPanelItemLabel.text = text;
		propertyPanelItemLabel.transform.localScale = Vector3.one;
	}
	
	//PropertyPanelを大きくするボタンの名前
	public void ButtonLabel(string text)
	{
		propertyPanelButtonLabel.text = text;
		propertyPanelButtonLabel.transform.localScale = Vector3.one;
	}
	
	// Pet
	void OnChangeClick()
	{
		// In the pet menu this collapses the panel through proState and restores the selection
		// prompt; other views hand the click to the manager.
		if (Singleton<UIMainManager>.Instance.ActiveState == UIActiveState.PetMenu)
		{
			proState = PropertyPanelState.Close;
			PropertyTopLabelName(systemTextManager.Get("QuestPanelSelect"));
		}
		else
		{
			manager.OnPanelChangeClick();
		}
	}
	
	//UI改善　4_3_2 ペットボタンを押した時に詳細を見れるようにするメソッド。
	private UIOptionButton selectPetItem;
	public void OnPetItemClick(GameObject listItem)
	{
		selectPetItem = listItem.GetComponent<UIOptionButton>();

		// Selecting a pet item fully opens the panel on the next LateUpdate.
		proState = PropertyPanelState.FullOpen;
		PropertyTopLabelName(selectPetItem.GetOptionId + selectPetItem.GetOptionName);
		DebugLog.Log("OnPetSelect..itemId.:" + selectPetItem.GetOptionId);
	}

	public void OnPetBagEvent()
	{
		// Reads the item stored by OnPetItemClick, so that method must have run first.
		DebugLog.Log("OnPetBagEvent.:" + selectPetItem.GetOptionId);
		Singleton<UIMainManager>.Instance.ChangePanelLoad(UIActiveState.PetBagView);
	}
}
