/*
 * Top-level pet screen controller that owns two panel slots and routes the top bar buttons to
 * them. Start resolves the text and player data, sets the shared top bar, then initializes each
 * assigned panel with itself, so panels can call back into SetEquipItemLabel. selectedPanel picks
 * which panel is open and which one receives Cancel. LeftPanelUpdate opens that panel and closes
 * the other. The left top button first offers Cancel to the selected panel and leaves the screen
 * only when the panel declines.
 */
using UnityEngine;
using Toram.Common;
using Toram.Common.Items;

public class UIPetMainManager : UIBasePanel
{
	[SerializeField]
	private GameObject itemListManagerObject;
	private UIItemListManager itemListManager;

    [SerializeField]
	private GameObject[] basePanelObject = new GameObject[2];
	/// <summary>
	/// Index i matches basePanelObject[i]. Start fills an entry only when its object is assigned.
	/// </summary>
	private UIPetBasePanel[] basePanel = new UIPetBasePanel[2];
	
	private ItemTextManager itemTextManager;
	private PlayerDataManager playerDataManager;

	private int selectedPanel;

	public GameObject activeBtn { get; set; }

	void Start()
	{
		//アクティブボタン取得させる　アイテム装備時のフォーカス
		activeBtn = transform.Find("UIItemList/PetListPanel/MainView/Button/SetButton").gameObject;
        systemTextManager = Singleton<LocalizeManager>.Instance.Get(LocalizeManager.LocalizeType.System) as SystemTextManager;
		itemTextManager = Singleton<LocalizeManager>.Instance.Get(LocalizeManager.LocalizeType.Item) as ItemTextManager;
		playerDataManager = PlayerDataManager.FindPlayer().GetComponent<PlayerDataManager>();
		
		Singleton<UIMainManager>.Instance.SetRightTopButtonType(UITopButtonBase.ActionSystemType.Close);
		Singleton<UIMainManager>.Instance.SetLeftTopButtonType(UITopButtonBase.ActionSystemType.Retrun);
		// itemTextManager and playerDataManager are set before the panels are initialized, because
		// a panel's Initialize calls SetEquipItemLabel on this manager.
		Singleton<UIMainManager>.Instance.ElicitMainUI(UIMainManager.UIElicitFlag.InputFadeOut, 5);
		
		//ベースパネル管理
		for (int i = 0; i < basePanelObject.Length; i++)
		{
			if (basePanelObject[i] != null)
			{
				basePanel[i] = basePanelObject[i].GetComponent<UIPetBasePanel>();
				basePanel[i].Initialize(playerDataManager, this);
			}
		}
	}
	
	void Update()
	{

	}

	#region 装備アイテム
	public void SetEquipItemLabel(ItemDBData.EquipType equipType, ItemData equipItem)
	{
		// An avatar decoration is handled as a regular decoration when present; an empty avatar
		// decoration slot returns without doing anything.
		if (equipType == ItemDBData.EquipType.AvatarDecoration)
		{
			if (equipItem == null)
			{
				return;
			}
			equipType = ItemDBData.EquipType.Decoration;
		}
		
		if (equipItem != null)
		{
			var itemTextManagerData = itemTextManager.Get<ItemTextManagerData>(equipItem.Id);
			var text = itemTextManagerData.GetName();
			if (equipItem.Refine > 0)
			{
				text += " + " + equipItem.RefineToString();
			}
		}
		else if (equipType == ItemDBData.EquipType.SubWeapon)
		{
			var weapon = playerDataManager.PlayerStatus.GetEquip(ItemDBData.EquipType.Weapon);
			// An empty sub weapon slot is skipped when the main weapon is a two-hand sword or a
			// magic tool.
			if (weapon != null && (weapon.Type == (byte)ItemDBData.ItemType.TwoHandSword
				|| weapon.Type == (int)ItemDBData.ItemType.Magictool))
			{
				// 両手武器時は表示しない
				return;
			}
		}
	}
	#endregion

	#region パネル操作
	private void OnEquipPanelSlideIn()
	{
		Singleton<SoundManager>.Instance.PlaySE(SEId.Enter, SoundManager.SEType.System);
		// Both slide-in handlers select panel 0.
		selectedPanel = 0;
		LeftPanelUpdate();
	}

	private void OnAvatarPanelSlideIn()
	{
		Singleton<SoundManager>.Instance.PlaySE(SEId.Enter, SoundManager.SEType.System);
		selectedPanel = 0;
		LeftPanelUpdate();
	}

	private void OnLeftPanelChange()
	{
		//左側のみのチェンジにする
		selectedPanel = (selectedPanel + 1) % 2;
		LeftPanelUpdate();
	}
	private void LeftPanelUpdate()
	{
		//アバター通常の順番
		//180131変更 リストシーン変更に合わせ、リスト文字本文消去
	    var labelNames = new string[]
		{
			"PopUpCristaCustomWindowTitle",
			"EquipPaneEquip",
		};
		//選択していない画面を排除
		for (int i = 0; i < basePanel.Length; i++)
		{
			if (i == selectedPanel)
			{
                basePanel[i].Open();
            }
			else
			{
                basePanel[i].Close();
            }
		}
		
		Singleton<SoundManager>.Instance.PlaySE(SEId.Enter, SoundManager.SEType.System);
	}
	#endregion

	public override void OnLeftTopButton()
	{
		Singleton<SoundManager>.Instance.PlaySE(SEId.BackPage, SoundManager.SEType.System);
		
		//戻すのは止める
		if (basePanel[selectedPanel].Cancel())
		{
			return;
		}

		// Returns to the item menu only if that is where the player came from; otherwise it goes
		// to the player menu.
		if (Singleton<UIMainManager>.Instance.PreviousState == UIActiveState.ItemMenu)
		{
			Singleton<UIMainManager>.Instance.ChangePanelLoad(UIActiveState.ItemMenu);
		}
		else
		{
			Singleton<UIMainManager>.Instance.ChangePanelLoad(UIActiveState.PlayerMenu);
		}
	}
	
	public override void OnRightTopButton()
	{
		//バトルに戻る
		Singleton<SoundManager>.Instance.PlaySE(SEId.MenuClose, SoundManager.SEType.System);
		Singleton<UIMainManager>.Instance.ChangePanelLoad(UIActiveState.MainGame);
	}
}
