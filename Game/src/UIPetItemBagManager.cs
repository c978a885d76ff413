/*
 * Drives a Unity panel that moves items between the player's own item bags and the storage box of
 * a chosen pet, switching between a put-in view of the player's bags and a take-out view of the
 * pet's box. Start builds the button list from a prefab, selects the current pet and flips into
 * take-out mode, which requests the box contents. Server replies come back through the public
 * callback methods and end in ItemList, which redraws one bag of up to ItemManager.BagSize slots
 * and the icons of the other bags. Each action (move, delete, sort, lock, buy a slot) opens the
 * shared popup through the PopUpWindow coroutine, whose callback sends a request; ConnectWait then
 * holds inputLock until a connection flag clears and redraws the list. The selected buttons, the
 * current bag and pet index, IsTakeOut and cancelCheck are shared by all these paths, and
 * cancelCheck stays true while a popup is open.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Toram.Common;
using Toram.Common.Items;
using Toram.Common.Orbs;

/// <summary>
/// アイテム対応版のBAGパネル管理クラス.
/// </summary>
public class UIPetItemBagManager : UIBasePanel, UIIItemPanelManager {

    /// <summary>
    /// インスタンス.
    /// </summary>
    public static UIPetItemBagManager Instance = null;

    /// <summary>
    /// ボタン一覧の管理オブジェクト.
    /// </summary>
    UIPetItemListManager m_UIPetItemListManager = null;

    /// <summary>
    /// ユーザーデータ.
    /// </summary>
    PlayerDataManager m_PlayerDataManager = null;

    /// <summary>
    /// 操作ボタン一覧の表示スロット.
    /// </summary>
    [SerializeField]
    GameObject[] bagIconObject = new GameObject[(int)BagType.BagE];
    /// <summary>
    /// 表示バックID.
    /// </summary>
    int m_CurrentBagId = 0;

    /// <summary>
    /// 現在選択しているボタン.
    /// </summary>
    UIItemPanelButton m_ActiveButton;

    /// <summary>
    /// 操作ボタン一覧表示スロットのUIキャッシュ.
    /// </summary>
    UIBagIcon[] bagIcon = new UIBagIcon[(int)BagType.BagE];

    #region アニメ系
    /// <summary>
    /// ポップアップ表示管理クラス.
    /// </summary>
    UIPopBaseWindow popUpWindow = null;

    /// <summary>
    /// ポップアップ非アクティブタイマー.
    /// </summary>
    InactiveTimer popUpWindowInactiveTimer = null;

    /// <summary>
    /// ポップアップウィンドウの選択項目.
    /// </summary>
    int popUpSelectId = -1;

    /// <summary>
    /// 上部ボタン/ボタンキャンセル.
    /// </summary>
    bool cancelCheck = false;
    #endregion

    /// <summary>
    /// アイテムテキスト.
    /// </summary>
    ItemTextManager itemTextManager = null;

    /// <summary>
    /// 入力ロックボタン.
    /// </summary>
    bool inputLock = false;
    
    /// <summary>
    /// ソード時のフラグ.
    /// </summary>
    int sortBitFlag = 0;

    /// <summary>
    /// アイテムの表示を一定間隔で更新する時間.
    /// </summary>
    float updateAutoItemCheck = 0.0f;

    /// <summary>
    /// 選択されたアイテムのリスト.
    /// </summary>
    List<int> selectedItemList = new List<int>();

    #region 表示オブジェクト
    /// <summary>
    /// 並べ替えの選択ボックスのプレハブ.
    /// </summary>
    [SerializeField]
    GameObject sortCheckBox = null;

    /// <summary>
    /// ソートタイトルアイコン.
    /// </summary>
    [SerializeField]
    GameObject sortIconObject = null;

    /// <summary>
    /// 満杯後のロック用BoxCollider.
    /// </summary>
    [SerializeField]
    BoxCollider lockPanelCollider = null;

    /// <summary>
    /// 新規スロット注文ボタン.
    /// </summary>
    [SerializeField]
    GameObject buyNewSlotOrbButton = null;

    /// <summary>
    /// 新規スロット開放ボタン.
    /// </summary>
    [SerializeField]
    GameObject buyNewSlotCourseButton = null;

    /// <summary>
    /// バッグネーム.
    /// </summary>
    [SerializeField]
    UILabel petBagPetNameLable = null;

    /// <summary>
    /// ソートボタンのラベル.
    /// </summary>
    [SerializeField]
    UILabel putInOutLable = null;

    /// <summary>
    /// BagButtonのPanel位置を伝える.
    /// </summary>
    [SerializeField]
    GameObject bagButtonAnchorObejct = null;

    /// <summary>
    /// BagButtonのアンカー.
    /// </summary>
    UIIruna2Anchor bagButtonAnchor = null;

    /// <summary>
    /// BagButtonのアンカー.
    /// </summary>
    UIIruna2Anchor BagButtonAnchor {
        // Resolved on first use and cached. The serialized bagButtonAnchorObejct must be assigned
        // in the inspector, or this first access throws; every anchor property below follows the
        // same lazy pattern.
        get {
            if (bagButtonAnchor == null) {
                bagButtonAnchor = bagButtonAnchorObejct.GetComponent<UIIruna2Anchor>();
            }
            return bagButtonAnchor;
        }
    }

    /// <summary>
    /// BagButtonのPanelを伝える.
    /// </summary>
    [SerializeField]
    GameObject bagPanelAnchorObejct = null;

    /// <summary>
    /// BagButtonのアンカー.
    /// </summary>
    UIIruna2Anchor bagPanelAnchor = null;

    /// <summary>
    /// BagPanelのアンカー.
    /// </summary>
    UIIruna2Anchor BagPanelAnchor {
        // This anchor is tweened to zero by every path that ends or drops a selection: moves,
        // deletes, equips, releases and ItemDeSelect.
        get {
            if (bagPanelAnchor == null) {
                bagPanelAnchor = bagPanelAnchorObejct.GetComponent<UIIruna2Anchor>();
            }
            return bagPanelAnchor;
        }
    }

    /// <summary>
    /// 移動操作ボタンの表示オブジェクト.
    /// </summary>
    [SerializeField]
    private GameObject moveButtonAnchorObejct = null;

    /// <summary>
    /// 移動操作ボタンのアンカー.
    /// </summary>
    private UIIruna2Anchor moveButtonAnchor = null;

    /// <summary>
    /// 移動操作ボタンのアンカー.
    /// </summary>
    private UIIruna2Anchor MoveButtonAnchor {
        // ChangeButtonCommand shows this anchor only on the first page in single-select mode, and
        // only while the destination of a move has room.
        get {
            if (moveButtonAnchor == null) {
                moveButtonAnchor = moveButtonAnchorObejct.GetComponent<UIIruna2Anchor>();
            }
            return moveButtonAnchor;
        }
    }

    /// <summary>
    /// 移動操作ボタンのアイコン.
    /// </summary>
    [SerializeField]
    UISprite moveButtonIcon = null;

    /// <summary>
    /// 移動操作ボタンのラベル.
    /// </summary>
    [SerializeField]
    UILabel moveButtonLabel = null;
    #endregion

    #region コマンドパネル
    /// <summary>
    /// 装備操作ボタンのアンカー.
    /// </summary>
    UIIruna2Anchor equipButtonAnchor = null;

    /// <summary>
    /// 装備操作ボタンの表示オブジェクト.
    /// </summary>
    [SerializeField]
    private GameObject equipButtonAnchorObejct = null;

    /// <summary>
    /// 装備操作ボタンのアンカー.
    /// </summary>
    private UIIruna2Anchor EquipButtonAnchor {
        // In the shown code this anchor is only ever tweened to zero, by OpenButtonList under the
        // tutorial lock and by CloseButtonListEx.
        get {
            if (equipButtonAnchor == null) {
                equipButtonAnchor = equipButtonAnchorObejct.GetComponent<UIIruna2Anchor>();
            }
            return equipButtonAnchor;
        }
    }

    /// <summary>
    /// 削除操作ボタンの表示オブジェクト.
    /// </summary>
    [SerializeField]
    GameObject deleteButtonAnchorObejct = null;

    /// <summary>
    /// 削除操作ボタンのアンカー.
    /// </summary>
    UIIruna2Anchor deleteButtonAnchor = null;

    /// <summary>
    /// 削除操作ボタンのアンカー.
    /// </summary>
    UIIruna2Anchor DeleteButtonAnchor {
        // Shown only on the third page in single-select mode, and always in multi-select mode when
        // something is chosen.
        get {
            if (deleteButtonAnchor == null) {
                deleteButtonAnchor = deleteButtonAnchorObejct.GetComponent<UIIruna2Anchor>();
            }
            return deleteButtonAnchor;
        }
    }

    /// <summary>
    /// 並べ替え操作ボタンの表示オブジェクト.
    /// </summary>
    [SerializeField]
    private GameObject sortButtonAnchorObejct = null;

    /// <summary>
    /// 並べ替え操作ボタンのアンカー.
    /// </summary>
    UIIruna2Anchor sortButtonAnchor = null;

    /// <summary>
    /// 並べ替え操作ボタンのアンカー.
    /// </summary>
    UIIruna2Anchor SortButtonAnchor {
        // Shown on the first two pages in single-select mode and hidden in multi-select mode;
        // CloseButtonListEx(false) also leaves it shown while nothing is selected.
        get {
            if (sortButtonAnchor == null) {
                sortButtonAnchor = sortButtonAnchorObejct.GetComponent<UIIruna2Anchor>();
            }
            return sortButtonAnchor;
        }
    }

    /// <summary>
    /// コマンド変更ボタンの表示オブジェクト.
    /// </summary>
    [SerializeField]
    GameObject changeButtonAnchorObejct = null;

    /// <summary>
    /// コマンド変更ボタンのアンカー.
    /// </summary>
    UIIruna2Anchor changeButtonAnchor = null;

    /// <summary>
    /// コマンド変更ボタンのアンカー.
    /// </summary>
    UIIruna2Anchor ChangeButtonAnchor {
        // Shown whenever something is selected in single-select mode, letting the user step
        // through the three pages; hidden in multi-select mode.
        get {
            if (changeButtonAnchor == null) {
                changeButtonAnchor = changeButtonAnchorObejct.GetComponent<UIIruna2Anchor>();
            }
            return changeButtonAnchor;
        }
    }

    /// <summary>
    /// コマンド変更ボタンのラベル.
    /// </summary>
    [SerializeField]
    UILabel changeButtonLabel = null;

    /// <summary>
    /// 選択ボタンの表示オブジェクト.
    /// </summary>
    [SerializeField]
    GameObject m_SelectButtonAnchorObject = null;

    /// <summary>
    /// 選択ボタンのアンカー.
    /// </summary>
    UIIruna2Anchor m_SelectButtonAnchor = null;

    /// <summary>
    /// 選択ボタンのアンカー.
    /// </summary>
    UIIruna2Anchor SelectButtonAnchor {
        // Shown on the third page in single-select mode and, through CloseButtonListEx(false),
        // whenever nothing is selected.
        get {
            if (m_SelectButtonAnchor == null) {
                m_SelectButtonAnchor = m_SelectButtonAnchorObject.GetComponent<UIIruna2Anchor>();
            }
            return m_SelectButtonAnchor;
        }
    }

    /// <summary>
    /// 操作ボタン一覧の中央のページ.
    /// </summary>
    enum CommandPanelType {
        /// <summary>
        /// These values feed ChangeButtonCommand, which reduces any value modulo 3, so DeletePanel
        /// plus one wraps back to BasePanel.
        /// </summary>
        BasePanel = 0,
        OptionPanel = 1,
        DeletePanel = 2,
    }
    /// <summary>
    /// 操作ボタン一覧の中央のページ.
    /// </summary>
    UIPetItemBagManager.CommandPanelType commandPanelPage = CommandPanelType.BasePanel;
    #endregion

    #region 複数選択モード
    /// <summary>
    /// 複数選択モードかどうかのフラグ.
    /// </summary>
    bool m_IsMultiSelect = false;

    /// <summary>
    /// 複数選択モードのアイコンやで.
    /// </summary>
    [SerializeField]
    UISprite m_MultiButtonIcon = null;

    /// <summary>
    /// 複数選択モードで選択されたボタンのリストやで.
    /// </summary>
    List<UIItemPanelButton> m_ActiveButtonList = new List<UIItemPanelButton>();

    /// <summary>
    /// 複数選択モードで選択されたアイテムのリストやで.
    /// </summary>
    List<ItemData> m_SelectItemDataList = new List<ItemData>();

    /// <summary>
    /// 選択中に使うアイコンの名前やで.
    /// </summary>
    readonly string selectedIconName = "it_98";
    #endregion
    
    #region 鍵ボタン
    /// <summary>
    /// 鍵状態のオン/オフを選択するボタンのアンカー.
    /// </summary>
    UIIruna2Anchor lockButtonAnchor = null;

    /// <summary>
    /// 鍵状態のオン/オフを選択するボタンをはっつける謎のオブジェクト,.
    /// </summary>
    [SerializeField]
    GameObject lockButtonAnchorObejct = null;

    /// <summary>
    /// 鍵状態のオン/オフを選択するボタンのアンカー.
    /// </summary>
    UIIruna2Anchor LockButtonAnchor {
        // Shown only on the second page in single-select mode; OnPress sets the label and icon it
        // carries for each pressed button.
        get {
            if (lockButtonAnchor == null) {
                lockButtonAnchor = lockButtonAnchorObejct.GetComponent<UIIruna2Anchor>();
            }
            return lockButtonAnchor;
        }
    }

    /// <summary>
    /// 鍵表示のラベル.
    /// </summary>
    [SerializeField]
    UILabel lockButtonLabel = null;

    /// <summary>
    /// 鍵表示のアイコン.
    /// </summary>
    [SerializeField]
    UISprite lockButtonIcon = null;
    #endregion

    /// <summary>
    /// 並べ変え時に使う利用中フラグ.
    /// </summary>
    bool isReSort = true;

    /// <summary>
    /// ペットのストレージデータリストやで.
    /// </summary>
    StorageManager.StorageBoxData m_CurrentPetStorageBoxData;

    /// <summary>
    /// ペットリストの選択しとるインデックスやで.
    /// </summary>
    int m_SelectPetListIndex = -1;

    /// <summary>
    /// バッグの種類やべ.
    /// </summary>
    enum BagType {

        /// <summary>
        /// バッグA
        /// </summary>
        BagA = 0,

        /// <summary>
        /// バッグB
        /// </summary>
        BagB,

        /// <summary>
        /// バッグC
        /// </summary>
        BagC,

        /// <summary>
        /// バッグD
        /// </summary>
        BagD,

        /// <summary>
        /// バッグE
        /// </summary>
        BagE,
    }
    
    /// <summary>
    /// うちキーパの状態取り出せるんだぞ.
    /// </summary>
    public bool IsTakeOut {
        // True while the list shows the pet's storage box and the move action takes items out.
        // False while it shows the player's own bags and the move action puts items in. Awake and
        // Start set it false, and only OnPutInOutChange flips it.
        get;
        set;
    }

    /// <summary>
    /// True from TakeInRequest until CreateItemList runs at the end of the storage connection wait;
    /// Awake sets it false.
    /// </summary>
    public bool m_bConnectStorage {
        get;
        set;
    }

    /// <summary>
    /// Awake処理.
    /// </summary>
    void Awake() {
        // Caches the UIBagIcon of each icon slot. BagE has the value 4, so there are four slots,
        // one for each bag other than the one on screen out of five.
        for (int i = 0; i < (int)BagType.BagE; i++) {
            bagIcon[i] = bagIconObject[i].GetComponent<UIBagIcon>();
        }
        // A single popup is created under this panel and reused by every dialog. The InactiveTimer
        // added to it is cleared before each dialog opens and set to 0.8 seconds after each one
        // closes.
        popUpWindow = UIPopBaseWindow.CreatePopUpWindow(transform);
        popUpWindowInactiveTimer = popUpWindow.gameObject.AddComponent<InactiveTimer>();
        itemTextManager = Singleton<LocalizeManager>.Instance.Get(LocalizeManager.LocalizeType.Item) as ItemTextManager;
        lockPanelCollider.enabled = false;

        // Published in a static field, giving other code a reference to the live panel. Awake runs
        // before Start, so it is set before this panel sends any request.
        UIPetItemBagManager.Instance = this;

        IsTakeOut = false;

        //====== 寄存機能で追加 ======
        //バッグクリック時ストレージリストの取得フラグ
        m_bConnectStorage = false;
        //====== 寄存機能で追加 ======
    }
    
    /// <summary>
    /// 削除時の処理.
    /// </summary>
    void OnDestroy() {
        // Passes false to PlayerStatsClose, the counterpart of the true passed in Start, whichever
        // way the panel is left.
        Singleton<UIMainManager>.Instance.PlayerStatsClose( false );
    }

    /// <summary>
    /// Start処理.
    /// </summary>
    void Start() {
        // The system text manager is loaded here rather than in Awake, and every label lookup in
        // this panel depends on it.
        systemTextManager = Singleton<LocalizeManager>.Instance.Get(LocalizeManager.LocalizeType.System) as SystemTextManager;
        Singleton<UIMainManager>.Instance.SetRightTopButtonType(UITopButtonBase.ActionSystemType.Close);
        Singleton<UIMainManager>.Instance.SetLeftTopButtonType(UITopButtonBase.ActionSystemType.Retrun);
        Singleton<UIMainManager>.Instance.ElicitMainUI(UIMainManager.UIElicitFlag.InputFadeOut, 5);
        Singleton<UIMainManager>.Instance.PlayerStatsClose( true );
        // The list prefab is instantiated as a child of this panel with unit scale. It must exist,
        // with m_PlayerDataManager, before OnChangePet and OnPutInOutChange below use them.
        GameObject itemList = Instantiate(Resources.Load("UI/Menu/Item/UIItemPetList")) as GameObject;
        itemList.transform.parent = transform;
        itemList.transform.localScale = Vector3.one;
        m_PlayerDataManager = PlayerDataManager.GetPlayerDataManager();
        m_UIPetItemListManager = itemList.GetComponent<UIPetItemListManager>();
        m_UIPetItemListManager.Initialize(this);
        // Close starts true, the same state ItemDeSelect and PopUpWindow set while no item detail
        // is on show.
        m_UIPetItemListManager.Close = true;
        m_UIPetItemListManager.TopLabel(systemTextManager.Get("ItemPanelSelect"));

        IsTakeOut = false;

        // Starts the pet storage list request before the first pet is selected.
        Singleton<GameManager>.Instance.PetStorageList();

        //====== 寄存機能で追加 ======
        //初期化
        OnChangePet(-1);
        OnPutInOutChange();
        ChangeButtonCommand(UIPetItemBagManager.CommandPanelType.BasePanel);
        // OnPutInOutChange already set this label in take-out mode; setting it again here gives
        // the same toggle text.
        putInOutLable.text = systemTextManager.Get("WarehouseSelectedPutIn");
        //====== 寄存機能で追加 ======
    }

    //====== 寄存機能で追加 ======
    /// <summary>
    /// 寄存箱預かり物リアクエスト.
    /// </summary>
    void TakeInRequest() {
        //window準備
        m_bConnectStorage = true;
        // Empties the list before the request, so buttons from another pet or mode are not left on
        // screen while waiting.
        m_UIPetItemListManager.Clear();
        // The item contents arrive later through ItemCallBack, which reads the box again and calls
        // ItemList.
        Singleton<GameManager>.Instance.PetStorageGetItem(m_PlayerDataManager.GetPetDataByIndex(m_SelectPetListIndex).Index);
        //通信関係
        petItemConnectFlag = ItemManager.ItemConnectFlag.ItemLocationSwap;
        // Waits without locking input while StorageManager reports an open connection, and ends at
        // once on error; CreateItemList then clears m_bConnectStorage. A loading model appears if
        // the wait passes half a second.
        StartCoroutine(ConnectWaitCheck(StorageManagerConnect, CreateItemList));
    }

    bool StorageManagerConnect() {
        //エラーが起った場合
        if (Singleton<StorageManager>.Instance.IsError) {
            return false;
        }

        return Singleton<StorageManager>.Instance.IsConnect;
    }

    /// <summary>
    /// Set to ItemLocationSwap by TakeInRequest and read by PetCheckConnect through the player's
    /// ItemManager.
    /// </summary>
    ItemManager.ItemConnectFlag petItemConnectFlag;

    bool PetCheckConnect() {
        return m_PlayerDataManager.ItemManager.CheckConnectFlag(petItemConnectFlag);
    }
    
    /// <summary>
    /// Update処理.
    /// </summary>
    void Update() {
        // While ItemDelayTime is positive, the list is redrawn each time this countdown drops
        // below zero, and the countdown restarts at ItemDelayTime. While the delay is not positive
        // the timer sits at zero minus one frame. With a delay of 2, the first frame after it
        // turns positive redraws, and then every 2 seconds.
        if (m_PlayerDataManager.ItemDelayTime > 0) {
            if (updateAutoItemCheck < 0) {
                // update = true keeps ItemList from refusing the current bag, so the view stays on
                // it even when it has no usable slots.
                ItemList(true, false);
                updateAutoItemCheck = m_PlayerDataManager.ItemDelayTime;
            }
        } else {
            updateAutoItemCheck = 0;
        }
        updateAutoItemCheck -= Time.deltaTime;
    }
    //====== 寄存機能で追加 ======
    /// <summary>
    /// アイテムリストの生成完了処理.
    /// </summary>
    void CreateItemList() {
        //window更新
        m_bConnectStorage = false;
    }

    //===============================================
    // ペットストレージボックスリスト取得リクエストコールバック
    //===============================================
    public void StorageListCallBack() {
        // Fetches items for the pet at m_SelectPetListIndex. GetPetDataByIndex is called with
        // whatever index is current, so OnChangePet must have set it first.
        Singleton<GameManager>.Instance.PetStorageGetItem(m_PlayerDataManager.GetPetDataByIndex(m_SelectPetListIndex).Index);
    }

    //===============================================
    // ペットストレージアイテムリスト取得リクエストコールバック -> ItemList()コール
    //===============================================
    public void ItemCallBack(PetStorageItemData[] items) {
        // The box is read again after the items arrive, so its capacity and bag lists reflect the
        // reply before ItemList draws.
        m_CurrentPetStorageBoxData = Singleton<StorageManager>.Instance.GetPetStorageBox(
            m_PlayerDataManager.GetPetDataByIndex(m_SelectPetListIndex).Index);
        ItemList(false, true);
    }

    //===============================================
    // ペットストレージアイテム寄存リクエストコールバック -> ItemList()をコール
    //===============================================
    public void PutInCallBack() {
        // After a put-in the list is redrawn in the current mode from data already held.
        ItemList(false, false);
    }

    //===============================================
    // ペットストレージアイテム受取リクエストコールバック -> TakeInRequest()をコール
    //===============================================
    public void TakeCallBack() {
        // A take-out changes the pet box, so the whole box is requested again rather than redrawn
        // from held data.
        TakeInRequest();
    }
    //====== 寄存機能で追加 ======

    /// <summary>
    /// アイテム一覧の生成処理.
    /// </summary>
    /// <param name="update">リスト自動更新かどうか.</param>
    /// <returns></returns>
    bool ItemList(bool update, bool putIn = false) {
        // Redraws the current bag in the current mode. When the bag has no slots to show and
        // update is false, it returns false without drawing; the list has already been cleared by
        // then. BagChange uses the false return to skip bags.
        SetPetBagNameLabel(m_PlayerDataManager.GetPetDataByIndex(m_SelectPetListIndex).Id);
        int capacity = 0;
        // One extra slot for buying is offered while fewer than five bags' worth of slots are in
        // use. With BagSize 20, a player using 60 slots gets newSlotNum 1, and at 100 it is 0.
        int newSlotNum = m_PlayerDataManager.ItemManager.UseBagItemSlotNum < ItemManager.BagSize * 5 ? 1 : 0;
        List<ItemData> bagItemList = null;
        m_UIPetItemListManager.Clear();
        if( IsTakeOut ) {
            // Capacity left from the current bag onward. With a pet capacity of 30, BagSize 20 and
            // bag 1, this gives 10; for bag 2 it gives -10, and that bag is refused, as is any bag
            // after A with no slot (an empty box still shows bag A).
            capacity = (m_CurrentPetStorageBoxData != null ? m_CurrentPetStorageBoxData.CapacityNum : 0) - m_CurrentBagId * ItemManager.BagSize;

            if( capacity <= 0 && m_CurrentBagId > 0 && !update ) {
                return false;
            }
        } else {
            // Usable slots left for this bag in put-in mode. With 40 usable slots and BagSize 20,
            // bag C (id 2) gets 0. Adding newSlotNum 1 makes it positive, so bag C is shown
            // holding only the buy-slot button, while bag D gets -20 + 1 and is refused.
            capacity = m_PlayerDataManager.ItemManager.UseBagItemSlotNum - m_CurrentBagId * ItemManager.BagSize;
			
			if( capacity + newSlotNum <= 0 && !update ) {
                return false;
            }
        }

        // Clamps the count to one bag. A negative count, which can only get past the checks above
        // when update is true, is passed on unchanged.
        if( capacity >= ItemManager.BagSize ) {
            capacity = ItemManager.BagSize;
        }

        // Limits the active buttons to the slot count just computed.
        m_UIPetItemListManager.ButtonActiveLimit(capacity);

        // Take-out mode reads the bag from the pet's box and leaves bagItemList null when no box
        // is held; the item loop below tolerates that.
        if( IsTakeOut ) {
            if( m_CurrentPetStorageBoxData != null ) {
                bagItemList = m_CurrentPetStorageBoxData.GetBagItemList( m_CurrentBagId );
            }
        } else {
            bagItemList = m_PlayerDataManager.ItemManager.GetBagItemList(m_CurrentBagId);
        }

        // The bag letter comes from the id: 0 gives A and 2 gives C.
        m_UIPetItemListManager.SetBagName(string.Format(systemTextManager.Get("ItemPanelBagLabel"), (char)('A' + m_CurrentBagId)));
        int addCapacity = capacity;
        // A bag with the full BagSize slots gets no buy-slot button, so newSlotNum stays 1 only
        // for a bag with fewer than BagSize usable slots.
        if (capacity >= ItemManager.BagSize) {
            addCapacity = ItemManager.BagSize;
            newSlotNum = 0;
        }
        
        if (bagItemList != null && bagItemList.Count > 0) {
            foreach (ItemData data in bagItemList) {
                DebugLog.Log("data.Locatio:" + data.Location);
                // Each item is placed at the slot given by its Location.
                m_UIPetItemListManager.ItemPanelButton(data.Location, data);

                // The equip state is applied to the button only in put-in mode.
                bool equipCheck = m_PlayerDataManager.ItemManager.CheckEquipItem(data.Uuid);
                if( !IsTakeOut ) {
                    m_UIPetItemListManager.ItemPanelButtonEquipCheck(data.Location, equipCheck);
                }
            }
        }

        if ( !IsTakeOut && newSlotNum > 0) {
            // The buy-slot button follows the opened slots; capacity is the count of usable slots
            // in this bag.
            m_UIPetItemListManager.NewSlotPanelButton(capacity);
        }

        // Every redraw drops all selections, including multi-select choices, so a refresh after
        // any action leaves nothing selected.
        ItemDeSelect();
        m_ActiveButtonList.Clear();
        m_SelectItemDataList.Clear();
        int index = 0;
        // Icon slots are filled in order with every bag except the current one. Their capacity
        // comes from BagCapacity, clamped above at BagSize, and their counts come from the
        // player's own bags in both modes.
        for (int i = 0; i < m_PlayerDataManager.ItemManager.BagCount; i++) {
            if (i == m_CurrentBagId) { continue; }
            capacity = m_PlayerDataManager.ItemManager.BagCapacity - i * ItemManager.BagSize;

            if (capacity > ItemManager.BagSize) { capacity = ItemManager.BagSize; }

            bagIconObject[index].SetActive(true);
            bagIcon[index].Initialize(i, m_PlayerDataManager.ItemManager.GetBagItemCount(i), capacity);
            index++;
        }

        // Slots left over after the last bag are hidden; index carries on from where the fill loop
        // stopped.
        for (int i = index; i < bagIcon.Length; i++) {
            bagIconObject[index].SetActive(false);
            index++;
        }
        //============ 寄存機能で追加 ============
        //コマンドボタン更新
        ChangeButtonCommand(commandPanelPage);
        //============ 寄存機能で追加 ============
        return true;
    }

    /// <summary>
    /// マルチ用アイテム一覧の生成処理.
    /// </summary>
    /// <param name="update">リスト自動更新かどうか.</param>
    /// <returns></returns>
    bool ItemListForMultiSelect(bool update) {
        // Multi-select counterpart of ItemList, for the player's own bags only. It keeps
        // m_SelectItemDataList across bags and reselects the buttons whose items were chosen
        // earlier, so choices made in other bags survive a bag change.
        int capacity = 0;
        int newSlotNum = m_PlayerDataManager.ItemManager.UseBagItemSlotNum < ItemManager.BagSize * 5 ? 1 : 0;
        List<ItemData> bagItemList = null;
        {
            capacity = m_PlayerDataManager.ItemManager.UseBagItemSlotNum - m_CurrentBagId * ItemManager.BagSize;
            if (capacity + newSlotNum <= 0 && !update) {
                return false;
            }
            bagItemList = m_PlayerDataManager.ItemManager.GetBagItemList(m_CurrentBagId);
        }
        m_UIPetItemListManager.SetBagName(string.Format(systemTextManager.Get("ItemPanelBagLabel"), (char)('A' + m_CurrentBagId)));
        // The panel uses the shared panel color at alpha 127, the same as put-in mode in
        // OnPutInOutChange.
        m_UIPetItemListManager.SetBagListPanelColor(new Color32(
            UIIruna2SpriteColor.PanelColor.r,
            UIIruna2SpriteColor.PanelColor.g,
            UIIruna2SpriteColor.PanelColor.b, 127));
        int addCapacity = capacity;
        if (capacity >= ItemManager.BagSize) {
            addCapacity = ItemManager.BagSize;
            newSlotNum = 0;
        }
        // Vacancy buttons cover the open slots plus the buy-slot button when there is one; with
        // capacity 15 and newSlotNum 1 that makes 16.
        m_UIPetItemListManager.ItemPanelVacancyButton(addCapacity + newSlotNum);

        // Only the button list is reset here; the item data list is kept for the reselection step
        // below.
        foreach (UIItemPanelButton button in m_ActiveButtonList) {
            button.DeSelect();
        }
        m_ActiveButtonList.Clear();

        if (bagItemList.Count > 0) {
            foreach (ItemData data in bagItemList) {
                m_UIPetItemListManager.ItemPanelButton(data.Location, data);

                bool equipCheck = m_PlayerDataManager.ItemManager.CheckEquipItem(data.Uuid);
                m_UIPetItemListManager.ItemPanelButtonEquipCheck(data.Location, equipCheck);
            }
        }

        // Buttons are matched against the kept item data with List.Contains, which uses ItemData's
        // equality.
        UIItemPanelButton[] itemButtons = m_UIPetItemListManager.GetItemButtons();
        foreach (UIItemPanelButton button in itemButtons) {
            if (m_SelectItemDataList.Contains(button.ItemData)) {
                button.Select();
                button.SetSelectIcon(selectedIconName, false, button.ItemData);
                m_ActiveButtonList.Add(button);
            }
        }

        if (newSlotNum > 0) {
            m_UIPetItemListManager.NewSlotPanelButton(capacity);
        }

        // The other bags' icons are rebuilt the same way as in ItemList.
        int index = 0;
		for( int i = 0; i < m_PlayerDataManager.ItemManager.BagCount; i++ ) {
            if (i == m_CurrentBagId) { continue; }
			capacity = m_PlayerDataManager.ItemManager.BagCapacity - i * ItemManager.BagSize;

            if(capacity > ItemManager.BagSize) { capacity = ItemManager.BagSize; }

            bagIconObject[index].SetActive(true);
			bagIcon[index].Initialize(i, m_PlayerDataManager.ItemManager.GetBagItemCount(i), capacity);
            index++;
        }

        for (int i = index; i < bagIcon.Length; i++)
        {
            bagIconObject[index].SetActive(false);
            index++;
        }
        //============ 寄存機能で追加 ============
        //コマンドボタン更新
        ChangeButtonCommand(commandPanelPage);
        //============ 寄存機能で追加 ============
        return true;
    }

    /// <summary>
    /// アイテム操作のボタン一覧を表示する.
    /// </summary>
    /// <param name="type"></param>
    void OpenButtonList(ItemDBData.ItemType type) {
        // Throughout this class, an anchor tweened to Vector3.right * 1000 is shown and one
        // tweened to zero is hidden. Under the tutorial lock only the move button can appear, and
        // only for item types whose enum value is at or below Material. Without the lock, the
        // current page decides through ChangeButtonCommand.
        if (Singleton<UIMainManager>.Instance.CheckSystemLock(UIMainManager.UISystemLockFlag.TutorialLock)) {
            MoveButtonAnchor.TweenPosition(type <= ItemDBData.ItemType.Material
                ? Vector3.right * 1000.0f : Vector3.zero, 0.05f);
            EquipButtonAnchor.TweenPosition(Vector3.zero, 0.05f);
            SortButtonAnchor.TweenPosition(Vector3.zero, 0.05f);
            DeleteButtonAnchor.TweenPosition(Vector3.zero, 0.05f);
            BagButtonAnchor.TweenPosition(Vector3.zero, 0.05f);
            ChangeButtonAnchor.TweenPosition(Vector3.zero, 0.05f);
            LockButtonAnchor.TweenPosition(Vector3.zero, 0.05f);
            SelectButtonAnchor.TweenPosition(Vector3.zero, 0.05f);
        }
        else {
            ChangeButtonCommand(commandPanelPage);
        }
    }

    void SetPetBagNameLabel( int petId ) {
        // Looks up the pet's localized name by id. When no entry exists, the label shows the
        // numeric id instead.
        PetNameTextManager petNameTextManager = Singleton<LocalizeManager>.Instance.Get(LocalizeManager.LocalizeType.PetName) as PetNameTextManager;
        TextManagerDataSingle textManagerDataSingle = petNameTextManager.Get<TextManagerDataSingle>( petId );
        if(  textManagerDataSingle == null ) {
            petBagPetNameLable.text = petId.ToString();
            return;
        }

        petBagPetNameLable.text = textManagerDataSingle.GetText();
    }

    /// <summary>
    /// ペットを変更するボタンのコールバック.
    /// </summary>
    public void OnChangePet( int arrow ) {
        // arrow selects the pet: -1 picks the player's current pet, 0 steps back and 1 steps
        // forward, with wrap-around. With 3 pets, index 0 and arrow 0 gives -1, which wraps to 2;
        // index 2 and arrow 1 wraps to 0. Any other value keeps the index.
        if( arrow != -1 ) {

            // With no pet chosen yet, stepping starts from the current pet. If that is -1 too,
            // index 0 is used and the step is not applied.
            if ( m_SelectPetListIndex == -1 ) {
                m_SelectPetListIndex = m_PlayerDataManager.GetCurrentPetIndex();
            }

            int petCount = m_PlayerDataManager.GetPetCount();
            
            if( m_SelectPetListIndex == -1 ) {
                m_SelectPetListIndex = 0;
            } else {
                if( arrow == 0 ) {
                    m_SelectPetListIndex--;
                    m_SelectPetListIndex = m_SelectPetListIndex < 0 ? petCount - 1 : m_SelectPetListIndex;
                } else if( arrow == 1 ) {
                    m_SelectPetListIndex++;
                    m_SelectPetListIndex = m_SelectPetListIndex >= petCount ? 0 : m_SelectPetListIndex;
                }
            }
        }

        //現在のペットを選択
        if( arrow == -1 ) {
            m_SelectPetListIndex = m_PlayerDataManager.GetCurrentPetIndex();
        }

        //現在選択しているペットのデータを取得
        m_CurrentPetStorageBoxData = Singleton<StorageManager>.Instance.GetPetStorageBox(
            m_PlayerDataManager.GetPetDataByIndex( m_SelectPetListIndex ).Index );
        //必要なら再度アイテムを取得
        if( IsTakeOut ) {
            // In take-out mode a pet change returns to bag A and refetches that pet's box, and the
            // redraw comes from ItemCallBack. In put-in mode no redraw is made here.
            m_CurrentBagId = 0;
            Singleton<GameManager>.Instance.PetStorageGetItem( m_PlayerDataManager.GetPetDataByIndex( m_SelectPetListIndex ).Index );
        }

        // The name label always follows the selected pet, whatever the mode.
        SetPetBagNameLabel( m_PlayerDataManager.GetPetDataByIndex( m_SelectPetListIndex ).Id );
        
        ChangeButtonCommand(commandPanelPage);
    }

    /// <summary>
    /// 出し入れを切り替える.
    /// </summary>
    public void OnPutInOutChange() {
        // Leaves the full view and returns to bag A before switching, so the new mode always opens
        // on its first bag.
        m_UIPetItemListManager.Full = false;

        m_CurrentBagId = 0;

        // Each call flips the mode, so Start's single call turns the initial false into take-out
        // mode.
        IsTakeOut = !IsTakeOut;
        string petItemString = string.Empty;
        if( IsTakeOut ) {
            // The toggle label names the other mode, the one a press would switch to. The move
            // button names the action of the mode now shown.
            petItemString = systemTextManager.Get("WarehouseSelectedPutIn");
            moveButtonLabel.text = systemTextManager.Get("WarehouseSelectedPickUp");
            
            //施設中に呼び出しても問題がないように 
            m_UIPetItemListManager.ButtonActiveLimit(m_PlayerDataManager.GetPetDataByIndex(m_SelectPetListIndex).Storage);

            // The item request is asynchronous, so the list stays empty until ItemCallBack draws
            // it.
            TakeInRequest();
            // Take-out mode tints the list panel dark green at half alpha, setting it apart from
            // the put-in panel color.
            m_UIPetItemListManager.SetBagListPanelColor(new Color(
                0.0f,
                64 / 255.0f,
                0.0f, 0.5f));
        } else {
            petItemString = systemTextManager.Get("WarehouseSelectedPickUp");
            moveButtonLabel.text = systemTextManager.Get("WarehouseSelectedPutIn");
            // Put-in mode draws the player's bags at once from data already held.
            ItemList(false, false);
            m_UIPetItemListManager.SetBagListPanelColor(new Color32(
            UIIruna2SpriteColor.PanelColor.r,
            UIIruna2SpriteColor.PanelColor.g,
            UIIruna2SpriteColor.PanelColor.b, 127));
        }
        putInOutLable.text = petItemString;

        // Any selection left over from the other mode is dropped before the command buttons are
        // laid out.
        if (m_ActiveButtonList.Count > 0) {
            ItemDeSelect();
            m_ActiveButtonList.Clear();
        }

        ChangeButtonCommand(commandPanelPage);
    }

    /// <summary>
    /// 出し入れ操作.
    /// </summary>
    public void OnMovePutInOutAction() {
        string titleMessage = string.Empty;
        string contentsMessage = string.Empty;
        // A selected button holding an item is required; otherwise the error sound plays and no
        // popup opens.
        if( m_ActiveButton == null || m_ActiveButton.ItemData == null ) {
            Singleton<SoundManager>.Instance.PlaySE(SEId.Error, SoundManager.SEType.System);
            return;
        }
        ItemTextManagerData data;
        data = itemTextManager.Get<ItemTextManagerData>(m_ActiveButton.ItemData.Id);

        // Title and text depend on the direction of the move, and both insert the item's localized
        // name.
        if ( IsTakeOut ) {
            DebugLog.Log("OnMovePutInOutAction:提領");
            titleMessage = systemTextManager.Get("ItemPanelPopUpPickUpLabel");
            contentsMessage = string.Format(systemTextManager.Get("ItemPanelPopUpPickUpText"), data.GetName());
        } else {
            DebugLog.Log("OnMovePutInOutAction:寄存");
            titleMessage = systemTextManager.Get("ItemPanelPopUpPutInLabel");
            contentsMessage = string.Format(systemTextManager.Get("PetPanelPopUpPutInText"), data.GetName());
        }

        // Drops the bag panel before the confirmation popup appears.
        BagPanelAnchor.TweenPosition(Vector3.zero, 0.05f);

        if (m_ActiveButton == null) {
            Singleton<SoundManager>.Instance.PlaySE(SEId.Error, SoundManager.SEType.System);
            return;
        }
        // Equipped items cannot be put into a pet box; in take-out mode this check is skipped.
        if ( !IsTakeOut && m_PlayerDataManager.ItemManager.CheckEquipItem(m_ActiveButton.ItemData.Uuid)) {
            Singleton<SoundManager>.Instance.PlaySE(SEId.Error, SoundManager.SEType.System);
            return;
        }
        
        Singleton<SoundManager>.Instance.PlaySE(SEId.Warring, SoundManager.SEType.System);
        popUpWindowInactiveTimer.Clear();
        popUpWindow.gameObject.SetActive(true);
        // PopUpWindow runs CallBackMoveItem after the popup closes, unless the popup reports code
        // 2.
        popUpWindow.Initialize(new PopUpItemWindow(titleMessage, contentsMessage, string.Empty, systemTextManager.Get("PopUpWindowOK")));
        
        StartCoroutine(PopUpWindow(CallBackMoveItem));
    }

    /// <summary>
    /// 並び替え時にエラー起きた場合に
    /// 操作がおかしくならないように
    /// に処理を入れてくだされ.
    /// </summary>
    public void FailureSort() {
        // Ends a pet-box sort wait: clearing isReSort lets the ConnectWait started in
        // CallBackSortPetItem finish and redraw. The popup shows fixed literal text and runs an
        // empty callback.
        isReSort = false;
        string titleMessage = string.Empty;
        string contentsMessage = string.Empty;

        titleMessage = "重排错误";
        contentsMessage = "重排错误";

        popUpWindowInactiveTimer.Clear();
        popUpWindow.gameObject.SetActive(true);
        popUpWindow.Initialize(new PopUpItemWindow(titleMessage, contentsMessage, string.Empty, systemTextManager.Get("PopUpWindowOK")));
        StartCoroutine(PopUpWindow(()=> { return; }));
    }

    /// <summary>
    /// アイテム一覧の出し入れコールバック.
    /// </summary>
    void CallBackMoveItem() {
        // Runs after the move confirmation. The request goes out with the item captured before the
        // button is refreshed, and the reply arrives through TakeCallBack or PutInCallBack.
        if (m_ActiveButton == null) {
            return;
        }
        
        ItemData itemToMove = m_ActiveButton.ItemData;

        // When taking out, the button is refreshed from the player's own item lookup before the
        // request is sent. itemToMove keeps the item to send.
        if (IsTakeOut) {
            m_ActiveButton.ItemUpdateCheck(m_PlayerDataManager.ItemManager.GetItemDataFromUuid(
                m_ActiveButton.ItemData.Uuid));
        }

        Singleton<SoundManager>.Instance.PlaySE(SEId.Enter, SoundManager.SEType.System);
        if (m_ActiveButton.ItemData != null) {
            m_UIPetItemListManager.SelectItem(m_ActiveButton.ItemData);
        } else {
            m_UIPetItemListManager.TopLabel(systemTextManager.Get("ItemPanelSelect"));
        }

        BagPanelAnchor.TweenPosition(Vector3.zero, 0.05f);

        m_UIPetItemListManager.Check = false;
        lockPanelCollider.enabled = false;

        if (IsTakeOut) {
            // Take requests carry the current bag id as a byte and the item converted into pet
            // storage data. Put requests send only the item's Uuid.
            Singleton<GameManager>.Instance.PetStorageTake(m_PlayerDataManager.GetPetDataByIndex(m_SelectPetListIndex).Index,
                (byte)m_CurrentBagId, StorageManager.CreatePetStorageData(itemToMove));
        } else {
            Singleton<GameManager>.Instance.PetStoragePut(m_PlayerDataManager.GetPetDataByIndex(m_SelectPetListIndex).Index, itemToMove.Uuid);
        }
    }

    /// <summary>
    /// 操作ボタン一覧を閉じる.
    /// </summary>
    void CloseButtonList() {
        // A full close, including sort and select, as used when the list switches to its full
        // view.
        CloseButtonListEx(true);
    }

    /// <summary>
    /// 操作ボタン一覧を閉じる.
    /// </summary>
    void CloseButtonListEx(bool closeSort) {
        // Hides every command anchor. With closeSort false it leaves the sort and select anchors
        // shown, which is the layout used while nothing is selected.
        MoveButtonAnchor.TweenPosition(Vector3.zero, 0.05f);
        EquipButtonAnchor.TweenPosition(Vector3.zero, 0.05f);
        SortButtonAnchor.TweenPosition(closeSort ? Vector3.zero : Vector3.right * 1000.0f, 0.05f);
        DeleteButtonAnchor.TweenPosition(Vector3.zero, 0.05f);
        BagButtonAnchor.TweenPosition(Vector3.zero, 0.05f);
        ChangeButtonAnchor.TweenPosition(Vector3.zero, 0.05f);
        LockButtonAnchor.TweenPosition(Vector3.zero, 0.05f);
        SelectButtonAnchor.TweenPosition(closeSort ? Vector3.zero : Vector3.right * 1000.0f, 0.05f);
    }

    /// <summary>
    /// コマンド種類を変更する.
    /// </summary>
    void ChangeButtonCommand(UIPetItemBagManager.CommandPanelType type) {
        // Any page value is reduced modulo 3. OnChangeCommand can therefore pass page + 1, and
        // DeletePanel (2) + 1 = 3 comes back to BasePanel (0).
        commandPanelPage = (CommandPanelType)((int)type % 3);

        // With nothing selected, only the sort and select buttons are shown, as
        // CloseButtonListEx(false) sets them; the page-change and bag buttons go with the rest.
        if(m_ActiveButtonList.Count == 0 ) {
            CloseButtonListEx( false );
            ChangeButtonAnchor.TweenPosition( Vector3.zero, 0.05f );
            BagButtonAnchor.TweenPosition( Vector3.zero, 0.05f );
            return;
        }

        // The move button appears only on the first page in single-select mode, and only when the
        // destination can take an item. In take-out mode the player's bags need rest slots; in
        // put-in mode the pet box must not be at capacity, so a box with capacity 30 holding 30
        // items hides it.
        if (commandPanelPage == CommandPanelType.BasePanel && !m_IsMultiSelect) {
            bool destinationFull = false;
            if ( IsTakeOut ) {
                destinationFull = m_PlayerDataManager.ItemManager.BagRestCount <= 0;
            } else {
                 destinationFull = m_CurrentPetStorageBoxData.CapacityNum == m_CurrentPetStorageBoxData.ItemNum;
            }

            MoveButtonAnchor.TweenPosition(destinationFull ? Vector3.zero : Vector3.right * 1000.0f, 0.05f);
        } else {
            MoveButtonAnchor.TweenPosition(Vector3.zero, 0.05f);
        }

        // Page indicator for the three command pages.
        changeButtonLabel.text = commandPanelPage == CommandPanelType.DeletePanel ? "3 / 3"
            : commandPanelPage == CommandPanelType.OptionPanel ? "2 / 3" : "1 / 3";
        // Single-select layout per page: sort on pages 1 and 2, lock only on page 2, select and
        // delete only on page 3, and page change always. Multi-select shows delete, hides page
        // change and sort, and leaves lock and select as they were.
        if (!m_IsMultiSelect) {
            SortButtonAnchor.TweenPosition(commandPanelPage != CommandPanelType.DeletePanel
                ? Vector3.right * 1000.0f : Vector3.zero, 0.05f);

            LockButtonAnchor.TweenPosition(commandPanelPage == CommandPanelType.OptionPanel
                ? Vector3.right * 1000.0f : Vector3.zero, 0.05f);

            SelectButtonAnchor.TweenPosition(commandPanelPage == CommandPanelType.DeletePanel
                ? Vector3.right * 1000.0f : Vector3.zero, 0.05f);

            DeleteButtonAnchor.TweenPosition(commandPanelPage == CommandPanelType.DeletePanel
                ? Vector3.right * 1000.0f : Vector3.zero, 0.05f);

            ChangeButtonAnchor.TweenPosition(Vector3.right * 1000.0f, 0.05f);
        } else {
            DeleteButtonAnchor.TweenPosition(Vector3.right * 1000.0f, 0.05f);
            ChangeButtonAnchor.TweenPosition(Vector3.zero, 0.05f);
            SortButtonAnchor.TweenPosition(Vector3.zero, 0.05f);
        }
        // The bag button anchor is hidden in every layout this method builds.
        BagButtonAnchor.TweenPosition( Vector3.zero, 0.05f );
    }

    #region UI関係
    /// <summary>
    /// 項目以前に戻る操作のコールバック.基本的に味方したほうがよい.
    /// </summary>
    public override void OnLeftTopButton(){
        // Ignored while a request is pending.
        if (inputLock) { return; }
        // With a popup open, the back button only clears cancelCheck. The waiting popup coroutine
        // sees that and closes the popup, so one press backs out of the dialog and a second press
        // leaves the panel.
        if (cancelCheck) {
            cancelCheck = false;
            Singleton<SoundManager>.Instance.PlaySE(SEId.BackPage, SoundManager.SEType.System);
            return;
        }
        Singleton<SoundManager>.Instance.PlaySE(SEId.BackPage, SoundManager.SEType.System);
        // Passes false to PlayerStatsClose, as OnDestroy does, and then loads the pet menu panel.
        Singleton<UIMainManager>.Instance.PlayerStatsClose( false );
        Singleton<UIMainManager>.Instance.ChangePanelLoad(UIActiveState.PetMenu );
    }

    /// <summary>
    /// 項目の閉じる操作のコールバック.
    /// </summary>
    public override void OnRightTopButton() {
        // Goes straight to the main game. It checks inputLock but not cancelCheck, so it also
        // works with a popup open.
        if (inputLock) { return; }
        Singleton<SoundManager>.Instance.PlaySE(SEId.MenuClose, SoundManager.SEType.System);
        Singleton<UIMainManager>.Instance.ChangePanelLoad(UIActiveState.MainGame);
    }

    /// <summary>
    /// アイテムボタンのクリック操作コールバック.
    /// </summary>
    /// <param name="select">押されたボタン.</param>
    public void OnPress(UIItemPanelButton select) {
        // Buy-slot buttons are handled before the lock checks. They are only highlighted here, and
        // the purchase starts from OnRelease.
        if (select.ItemButtonType == UIItemPanelButton.ItemButtonTypes.NewSlot) {
            select.Select();
            return;
        }

        // Presses are ignored while a request is pending or a popup is open.
        if (inputLock || cancelCheck) {
            return;
        }

        // Multi-select toggles the button and its item in both lists and marks chosen buttons with
        // the selected icon; m_ActiveButton is left unchanged.
        if (m_IsMultiSelect) {
            if (m_ActiveButtonList.Contains(select) == false) {
                select.Select();
                select.SetSelectIcon(selectedIconName, false, select.ItemData);
                m_ActiveButtonList.Add(select);
                m_SelectItemDataList.Add(select.ItemData);
            } else {
                select.DeSelect();
                m_ActiveButtonList.Remove(select);
                m_SelectItemDataList.Remove(select.ItemData);
            }
        } else {
            // Single-select keeps at most one entry. Pressing the selected button clears it, and
            // pressing another replaces it and becomes m_ActiveButton.
            if (m_ActiveButtonList.Count > 0 && m_ActiveButtonList.Contains(select)) {
                select.DeSelect();
                m_ActiveButtonList.Remove(select);
            } else {
                if (m_ActiveButtonList.Count > 0) {
                    m_ActiveButtonList[0].DeSelect();
                    m_ActiveButtonList.Remove(m_ActiveButtonList[0]);
                }

                select.Select();
                m_ActiveButtonList.Add(select);
                m_ActiveButton = select;
            }
        }

        // Returns to the first page once single-select has nothing chosen, so the next selection
        // starts on page 1.
        if (m_IsMultiSelect == false && m_ActiveButtonList.Count == 0) {
            ChangeButtonCommand(UIPetItemBagManager.CommandPanelType.BasePanel);
        }

        Singleton<SoundManager>.Instance.PlaySE(SEId.Enter, SoundManager.SEType.System);
        // Command buttons are not opened while the list is in its full view.
        if (!m_UIPetItemListManager.Full) {
            OpenButtonList((ItemDBData.ItemType)select.ItemData.Type);
        }
        // The lock command offers the opposite of the pressed item's state: lock for an unlocked
        // item, unlock for a locked one.
        if (!select.IsLock) {
            lockButtonLabel.text = systemTextManager.Get("ItemPanelLock");
            lockButtonIcon.spriteName = "sys_10";
        } else {
            lockButtonLabel.text = systemTextManager.Get("ItemPanelUnLock");
            lockButtonIcon.spriteName = "sys_09";
        }

        // Shows the pressed item's details while anything stays selected; otherwise the list
        // returns to its prompt and leaves the full view.
        if (m_ActiveButtonList.Count > 0) {
            m_UIPetItemListManager.SelectItem(select.ItemData);
            m_UIPetItemListManager.Close = false;
            m_UIPetItemListManager.Check = false;
        } else {
            m_UIPetItemListManager.Close = true;
            m_UIPetItemListManager.Check = false;
            m_UIPetItemListManager.Full = false;
            m_UIPetItemListManager.TopLabel(systemTextManager.Get("ItemPanelSelect"));
        }
    }

    /// <summary>
    /// アイテムボタンの解除時のコールバック.
    /// </summary>
    /// <param name="select">解除されたボタン.</param>
    public void OnRelease(UIItemPanelButton select) {
        // Every release ends the drag state: the bag panel is hidden, check mode is turned off and
        // the lock collider is disabled.
        BagPanelAnchor.TweenPosition(Vector3.zero, 0.05f);
        m_UIPetItemListManager.Check = false;
        lockPanelCollider.enabled = false;

        // Releasing a buy-slot button opens the purchase flow and drops the button's highlight.
        if (select.ItemButtonType == UIItemPanelButton.ItemButtonTypes.NewSlot)
        {
            OnBuyNewSlot();
            select.DeSelect();
        }
    }
    /// <summary>
    /// ボタンのドラッグ操作のコールバック.
    /// </summary>
    /// <param name="select">移動先のボタン.</param>
    public void OnDrag(UIItemPanelButton select) {}

    /// <summary>
    /// アイテムボタンの解除時のコールバック.
    /// </summary>
    /// <param name="select">解除されたボタン.</param>
    public void OnDragRelease(UIItemPanelButton select) {
    }

    /// <summary>
    /// 切り替えバーのクリック操作コールバック.
    /// </summary>
    public void OnPanelChangeClick() {
        // Toggles the full view. Entering it hides all command buttons, and leaving it restores
        // them for m_ActiveButton if one is set.
        Singleton<SoundManager>.Instance.PlaySE(SEId.Enter, SoundManager.SEType.System);
        m_UIPetItemListManager.Full = !m_UIPetItemListManager.Full;
        if (m_UIPetItemListManager.Full) {
            CloseButtonList();
        } else if (m_ActiveButton != null){
            OpenButtonList((ItemDBData.ItemType)m_ActiveButton.ItemData.Type);
        }
    }

    /// <summary>
    /// 右側のバッグ変更のコールバック
    /// </summary>
    public void OnRightButtonClick() {
        // Bag stepping is blocked while a request is pending. Multi-select uses its own redraw so
        // that selections from other bags are kept.
        if (inputLock) { return; }
        if (m_IsMultiSelect) {
            BagChangeForMultiSelect(1);
        } else {
            BagChange(1);
        }
    }

    /// <summary>
    /// 左側のバッグ変更のコールバック
    /// </summary>
    public void OnLeftButtonClick() {
        if (inputLock) { return; }
        if (m_IsMultiSelect) {
            BagChangeForMultiSelect(-1);
        } else {
            BagChange(-1);
        }
    }

    /// <summary>
    /// 所持バッグを変更する.
    /// </summary>
    /// <param name="add">追加するページ　基本は1本.</param>
    void BagChange(int add) {
        // Steps through up to five bags, wrapping with (id + add + 5) % 5, until ItemList accepts
        // one. From bag A with add -1 the first try is (0 - 1 + 5) % 5 = 4, bag E; if E is
        // refused, D is tried next. After five refusals the id is back where it started and no
        // sound plays.
        m_UIPetItemListManager.TopLabel(systemTextManager.Get("ItemPanelSelect"));
        for (int loop = 0; loop < 5; loop++) {
            m_CurrentBagId = (m_CurrentBagId + add + 5) % 5;
            if (ItemList(false, false)) {
                Singleton<SoundManager>.Instance.PlaySE(SEId.NextPage, SoundManager.SEType.System);
                break;
            }
        }
    }

    /// <summary>
    /// 所持バッグを変更する.
    /// </summary>
    /// <param name="add">追加するページ　基本は1本.</param>
    void BagChangeForMultiSelect(int add) {
        // Only put-in mode can step bags while multi-selecting; in take-out mode the call does
        // nothing.
        if (IsTakeOut == false) {
            for (int loop = 0; loop < 5; loop++) {
                m_CurrentBagId = (m_CurrentBagId + add + 5) % 5;
                if (ItemListForMultiSelect(false)) {
                    Singleton<SoundManager>.Instance.PlaySE(SEId.NextPage, SoundManager.SEType.System);
                    break;
                }
            }
        }
    }

    /// <summary>
    /// 鍵状態変更のコールバック.
    /// </summary>
    void OnWarrantyItemBag() {}

    /// <summary>
    /// マルチセレクトの操作コールバック.
    /// </summary>
    void OnMultiSelect() {
        // Switching mode drops every selection and returns to page 1; the icon's sprite name marks
        // the new mode.
        Singleton<SoundManager>.Instance.PlaySE(SEId.Warring, SoundManager.SEType.System);

        m_IsMultiSelect = !m_IsMultiSelect;

        if (m_MultiButtonIcon != null) {
            if (m_IsMultiSelect) {
                m_MultiButtonIcon.spriteName = "selectbutton_0";
            } else {
                m_MultiButtonIcon.spriteName = "selectbutton_1";
            }
        }

        ItemDeSelect();
        m_ActiveButtonList.Clear();
        m_SelectItemDataList.Clear();
        ChangeButtonCommand(CommandPanelType.BasePanel);
    }

    /// <summary>
    /// アイテムの装備状態を変更のコールバック.
    /// </summary>
    void CallBackEquipItem() {
        // Needs a selected button.
        if (m_ActiveButton == null) { return; }

        // Equipment cannot change during battle, so a timed message is shown instead.
        if (m_PlayerDataManager.PlayerActionManager.BattleManager.IsBattleActive) {
            Singleton<SoundManager>.Instance.PlaySE(SEId.Error, SoundManager.SEType.System);
            popUpWindowInactiveTimer.Clear();
            popUpWindow.gameObject.SetActive(true);
            popUpWindow.Initialize(new PopUpMessageWindow(systemTextManager.Get("ItemPanelPopUpEquipLabel"), systemTextManager.Get("ItemPanelBattleChangeErrLabel"), 1.2f));
            
            StartCoroutine(PopUpWindow(null));
            return;
        }

        Singleton<SoundManager>.Instance.PlaySE(SEId.Enter, SoundManager.SEType.System);
        // An item that is already equipped is passed back with its current slot. Otherwise the
        // slot comes from its item type through GetSelectItemEquipType.
        ItemDBData.EquipType equipType = m_PlayerDataManager.ItemManager.GetItemEquippedType(m_ActiveButton.ItemData.Uuid);
        if (equipType != ItemDBData.EquipType.None) {
            m_PlayerDataManager.EquipItem(equipType, m_ActiveButton.ItemData.Uuid);
        } else {
            m_PlayerDataManager.EquipItem(GetSelectItemEquipType(m_ActiveButton.ItemData.Type), m_ActiveButton.ItemData.Uuid);
        }

        // Redraws with update = true, so the current bag stays on screen with its new equip
        // markers.
        ItemList(true);
        BagPanelAnchor.TweenPosition(Vector3.zero, 0.05f);
        m_UIPetItemListManager.Check = false;
    }

    ItemDBData.EquipType GetSelectItemEquipType(int itemType) {

        // Maps an item type to its equipment slot: main weapons, off-hand types, body armor,
        // additional gear and special gear. Any other type gives None.
        switch ((ItemDBData.ItemType)itemType) {
            case ItemDBData.ItemType.OneHandSword:
            case ItemDBData.ItemType.TwoHandSword:
            case ItemDBData.ItemType.Bow:
            case ItemDBData.ItemType.Bowgun:
            case ItemDBData.ItemType.Rod:
            case ItemDBData.ItemType.Magictool:
            case ItemDBData.ItemType.Knuckle:
                return ItemDBData.EquipType.Weapon;
            case ItemDBData.ItemType.Shield:
            case ItemDBData.ItemType.ShortSword:
            case ItemDBData.ItemType.Arrow:
                return ItemDBData.EquipType.SubWeapon;
            case ItemDBData.ItemType.Armors:
                return ItemDBData.EquipType.Body;
            case ItemDBData.ItemType.AddEquip:
                return ItemDBData.EquipType.Option;
            case ItemDBData.ItemType.SpecialEquip:
                return ItemDBData.EquipType.Special;
        }

        return ItemDBData.EquipType.None;
    }

    /// <summary>
    /// アイテムをソート時のコールバック.
    /// </summary>
    void OnSortItem() {
        // Arms the wait flag for a pet-box sort; OnSortResponse or FailureSort clears it.
        isReSort = true;
        Singleton<SoundManager>.Instance.PlaySE(SEId.Warring, SoundManager.SEType.System);
        popUpWindowInactiveTimer.Clear();
        popUpWindow.gameObject.SetActive(true);
        string[] sortLabel;
        Vector2[] sortLabelPosition;
        int bitFlag = 0;
        if (IsTakeOut) {
            // One checkbox per bag the box spans, each bag's capacity clamped to 0..BagSize. With
            // box capacity 30 and BagSize 20, CeilToInt(1.5) gives 2 bags, labelled A with
            // capacity 20 and B with capacity 10.
            int bagCount = Mathf.CeilToInt((float)m_CurrentPetStorageBoxData.CapacityNum / ItemManager.BagSize);
            sortLabel = new string[bagCount];
            sortLabelPosition = new Vector2[bagCount];
            bitFlag = 0;
            for (int i = 0; i < bagCount; i++) {
                // Every box starts ticked. (i & 0x1f) keeps the shift within the 32 bits of an
                // int.
                bitFlag |= 1 << (i & 0x1f);
                int capacity = m_CurrentPetStorageBoxData.CapacityNum - i * ItemManager.BagSize;
                if (capacity > ItemManager.BagSize) {
                    capacity = ItemManager.BagSize;
                } else if (capacity < 0) {
                    capacity = 0;
                }
                sortLabel[i] = (char)('A' + i) + "\n" + m_CurrentPetStorageBoxData.GetBagItemList(i).Count + " / " + capacity;
                // Boxes are 150 apart and centred on x = 0: three bags sit at -150, 0 and 150, and
                // two at -75 and 75.
                sortLabelPosition[i] = new Vector2(-150.0f + i * 150.0f - (bagCount - 3) * 75.0f, -250.0f);
            }
        } else {
            // Put-in mode counts bags from usable slots but takes each bag's capacity from
            // BagCapacity.
            int bagCount = Mathf.CeilToInt((float)m_PlayerDataManager.ItemManager.UseBagItemSlotNum / ItemManager.BagSize);
            sortLabel = new string[bagCount];
            sortLabelPosition = new Vector2[bagCount];
            bitFlag = 0;
            for (int i = 0; i < bagCount; i++) {
                bitFlag |= 1 << (i & 0x1f);
                int capacity = m_PlayerDataManager.ItemManager.BagCapacity - i * ItemManager.BagSize;
                if (capacity > ItemManager.BagSize) {
                    capacity = ItemManager.BagSize;
                } else if (capacity < 0) {
                    capacity = 0;
                }
                sortLabel[i] = (char)('A' + i) + "\n" + m_PlayerDataManager.ItemManager.GetBagItemCount(i) + " / " + capacity;
                sortLabelPosition[i] = new Vector2(-150.0f + i * 150.0f - (bagCount - 3) * 75.0f, -250.0f);
            }
        }
        // Reset before the popup opens. If the user makes no choice the mask stays 0, and both
        // sort callbacks return without sending anything.
        sortBitFlag = 0;
        PopUpBitCheckBoxWindow popUpWindowData = new PopUpBitCheckBoxWindow(systemTextManager.Get("ItemPanelPopUpSortLabel"), systemTextManager.Get("ItemPanelPopUpSortText"), bitFlag, OnGetBitFlag, sortLabel, sortLabelPosition, sortCheckBox);
        popUpWindow.Initialize(popUpWindowData);

        popUpWindowData.AddTitlePanel(sortIconObject, new Vector3(-110.0f, -30.0f), 0.8f);

        // The confirm callback depends on the mode: the player's bags or the pet's box.
        if (IsTakeOut) {
            StartCoroutine(PopUpWindow(CallBackSortPetItem));
        } else {
            StartCoroutine(PopUpWindow(CallBackSortItem));
        }
    }

    void OnGetBitFlag(int bitFlag) {
        // Receives the ticked mask from the checkbox popup; bit i stands for bag i.
        sortBitFlag = bitFlag;
    }

    /// <summary>
    /// アイテムソートボタンのコールバック.
    /// </summary>
    void CallBackSortItem() {
        // Casting to byte keeps the low 8 bits, enough for bags A to E. A false return from
        // ItemBagSort skips the wait; otherwise input stays locked while the ItemBagSort flag is
        // set.
        if (sortBitFlag == 0) { return; }
        Singleton<SoundManager>.Instance.PlaySE(SEId.Enter, SoundManager.SEType.System);
        if (!m_PlayerDataManager.ItemBagSort((byte)sortBitFlag)) { return; }
        StartCoroutine(ConnectWait(()=> {
            return m_PlayerDataManager.ItemManager.CheckConnectFlag(ItemManager.ItemConnectFlag.ItemBagSort);
        }));
    }

    void CallBackSortPetItem() {
        if (sortBitFlag == 0) { return; }
        Singleton<SoundManager>.Instance.PlaySE(SEId.Enter, SoundManager.SEType.System);

        // No connection flag is checked for the pet-box sort. The wait polls isReSort, which
        // OnSortResponse or FailureSort clears.
        Singleton<GameManager>.Instance.PetStorageSort(m_PlayerDataManager.GetPetDataByIndex(m_SelectPetListIndex).Index, (byte)sortBitFlag);

        StartCoroutine(ConnectWait(()=> {
            return isReSort;
        }));
    }

    public void OnSortResponse(Toram.Common.Operations.Main.PetStorage.PetStorageSortItemResponse responseObject) {
        // Clearing isReSort ends the sort wait. Its ItemList(true) runs on a later frame, after
        // the storage list below has been replaced.
        isReSort = false;

        // Stores the sorted list under the pet index that the response names, with
        // ConnectFlag.Non.
        Singleton<StorageManager>.Instance.UpdatePetStorageListByPetIndex(
            responseObject.PetIndex,responseObject.StorageItemList, StorageManager.ConnectFlag.Non);
    }

    /// <summary>
    /// アイテム一個分削除コールバック.
    /// </summary>
    void OnDeleteItem() {
        // Multi-select deletes go through OnDeleteItems.
        if (m_IsMultiSelect) {
            OnDeleteItems();
            return;
        }

        BagPanelAnchor.TweenPosition(Vector3.zero, 0.05f);

        if (m_ActiveButton == null) {
            return;
        }

        ItemTextManagerData data;
        data = itemTextManager.Get<ItemTextManagerData>(m_ActiveButton.ItemData.Id);

        string errorMessage = string.Empty;
        bool deleteError = false;
        // Checks run in order: equipped (put-in mode only), indefeasible, then locked. The first
        // match is shown and nothing is deleted.
        if ( m_PlayerDataManager.ItemManager.CheckEquipItem(m_ActiveButton.ItemData.Uuid) && !IsTakeOut ) {
            errorMessage = systemTextManager.Get("ItemPanelPopUpDeleteEquipMessage");
            deleteError = true;
        } else if (m_ActiveButton.ItemData.IsIndefeasible) {
            errorMessage = string.Format(systemTextManager.Get("ItemPanelPopUpDeleteIndefeasibleMessage"), data.GetName());
            deleteError = true;
        } else if (m_ActiveButton.IsLock) {
            errorMessage = string.Format(systemTextManager.Get("ItemPanelPopUpDeleteLockMessage"), data.GetName());
            deleteError = true;
        }

        if (deleteError) {
            Singleton<SoundManager>.Instance.PlaySE(SEId.Error, SoundManager.SEType.System);
            popUpWindowInactiveTimer.Clear();

            popUpWindow.gameObject.SetActive(true);
            popUpWindow.Initialize(new PopUpMessageWindow(systemTextManager.Get("ItemPanelPopUpDeleteLabel"), new PopUpMessageWindow.MessageData(new Vector2(0.0f, -160.0f), 1.0f, errorMessage, UIWidget.Pivot.Center)));
            
            StartCoroutine(PopUpWindow(null));
            return;
        }

        Singleton<SoundManager>.Instance.PlaySE(SEId.Warring, SoundManager.SEType.System);
        popUpWindowInactiveTimer.Clear();
        popUpWindow.gameObject.SetActive(true);
        // Confirming this window runs CallBackDeleteItem.
        popUpWindow.Initialize(new PopUpItemDeleteWindow(m_ActiveButton.ItemData, data.GetName(), false));

        StartCoroutine(PopUpWindow(CallBackDeleteItem));
    }

    /// <summary>
    /// アイテム一個分削除コールバック.
    /// </summary>
    void CallBackDeleteItem() {
        ItemData itemData = null;
        ItemManager.ItemConnectFlag connectFlag = ItemManager.ItemConnectFlag.Non;

        // Runs after the delete confirmation; a button without an item does nothing.
        if (m_ActiveButton == null || m_ActiveButton.ItemData == null) {
            return;
        }

        //削除後でも帰るように
        itemData = m_PlayerDataManager.ItemManager.GetItemDataFromUuid(m_ActiveButton.ItemData.Uuid);

        // In take-out mode the item is discarded from the selected pet's box. In put-in mode
        // equipped items are refused again before discarding from the player's bags. A false
        // return from either call stops before any wait starts.
        if( IsTakeOut ) {
            if( !m_PlayerDataManager.DiscardPetStorageItem(
                m_PlayerDataManager.GetPetDataByIndex( m_SelectPetListIndex ).Index,
                m_CurrentPetStorageBoxData,
                m_ActiveButton.ItemData.Uuid ) ) {
                return;
            }
        } else {
            if ( m_PlayerDataManager.ItemManager.CheckEquipItem(m_ActiveButton.ItemData.Uuid) ) {
                return;
            }

            if ( !m_PlayerDataManager.DiscardItem(m_ActiveButton.ItemData.Uuid)) {
                return;
            }
        }

        // The wait below lasts while the DiscardItem flag is set; DelSuccessResponse clears it
        // after redrawing.
        connectFlag = ItemManager.ItemConnectFlag.DiscardItem;

		// The button is refreshed from the player's item lookup after the discard.
		itemData = m_PlayerDataManager.ItemManager.GetItemDataFromUuid(m_ActiveButton.ItemData.Uuid);
		m_ActiveButton.ItemUpdateCheck( itemData );
		
        Singleton<SoundManager>.Instance.PlaySE(SEId.Enter, SoundManager.SEType.System);

        StartCoroutine(ConnectWait(()=> {
            return m_PlayerDataManager.ItemManager.CheckConnectFlag(connectFlag);
        }));
    }

    public void DelSuccessResponse() {
        // Redraws for the current mode first, then clears DiscardItem. That ends the pending
        // ConnectWait, which runs one more ItemList(true).
        OnCallBackPutInOutChange();

        m_PlayerDataManager.ItemManager.ClearConnectFlag(ItemManager.ItemConnectFlag.DiscardItem);
    }

    void OnCallBackPutInOutChange() {
        // Take-out mode refetches the pet box, and put-in mode redraws the player's bags from data
        // already held.
        if (IsTakeOut) {
            TakeInRequest();
        }
        else {
            ItemList(false, false);
        }
    }

    /// <summary>
    /// 複数アイテム削除コールバック.
    /// </summary>
    void OnDeleteItems() {
        BagPanelAnchor.TweenPosition(Vector3.zero, 0.05f);

        // With nothing selected there is nothing to confirm.
        if (m_SelectItemDataList.Count == 0) {
            return;
        }

        // Every chosen item is checked with the same rules as a single delete. The first failing
        // item shows its message and stops the whole batch.
        foreach (ItemData itemData in m_SelectItemDataList) {
            string errorMessage = string.Empty;
            bool deleteError = false;
            if ( m_PlayerDataManager.ItemManager.CheckEquipItem(itemData.Uuid) && !IsTakeOut) {
                errorMessage = systemTextManager.Get("ItemPanelPopUpDeleteEquipMessage");
                deleteError = true;
            } else if (itemData.IsIndefeasible) {
                ItemTextManagerData data = itemTextManager.Get<ItemTextManagerData>(itemData.Id);
                errorMessage = string.Format(systemTextManager.Get("ItemPanelPopUpDeleteIndefeasibleMessage"), data.GetName());
                deleteError = true;
            } else if (itemData.IsLock) {
                ItemTextManagerData data = itemTextManager.Get<ItemTextManagerData>(itemData.Id);
                errorMessage = string.Format(systemTextManager.Get("ItemPanelPopUpDeleteLockMessage"), data.GetName());
                deleteError = true;
            }

            if (deleteError) {                
                Singleton<SoundManager>.Instance.PlaySE(SEId.Error, SoundManager.SEType.System);
                popUpWindowInactiveTimer.Clear();
                popUpWindow.gameObject.SetActive(true);
                popUpWindow.Initialize(new PopUpMessageWindow(systemTextManager.Get("ItemPanelPopUpDeleteLabel"), new PopUpMessageWindow.MessageData(new Vector2(0.0f, -160.0f), 1.0f, errorMessage, UIWidget.Pivot.Center)));
                
                StartCoroutine(PopUpWindow(null));
                return;
            }
        }

        Singleton<SoundManager>.Instance.PlaySE(SEId.Warring, SoundManager.SEType.System);
        popUpWindowInactiveTimer.Clear();
        popUpWindow.gameObject.SetActive(true);
        // The confirmation window is built around the first selected button's item, with a fixed
        // label.
        popUpWindow.Initialize(new PopUpItemDeleteWindow(m_ActiveButtonList[0].ItemData, "Delete items.", m_IsMultiSelect));    
        
        StartCoroutine(PopUpWindow(CallBackDeleteItems));
    }

    /// <summary>
    /// 複数アイテムを削除するコールバック.
    /// </summary>
    void CallBackDeleteItems() {
        ItemManager.ItemConnectFlag connectFlag = ItemManager.ItemConnectFlag.Non;

        List<int> uuids = new List<int>();

        // Collects the Uuids of all chosen items and discards them in one call.
        if (IsTakeOut) { // ペットストレージから削除（複数）
            foreach (ItemData itemData in m_SelectItemDataList) {
                uuids.Add(itemData.Uuid);
            }

            if( !m_PlayerDataManager.DiscardPetStorageItems(
                m_PlayerDataManager.GetPetDataByIndex( m_SelectPetListIndex ).Index,
                m_CurrentPetStorageBoxData,
                uuids ) ) {
                return;
            }
        } else {              // アイテムボックスから削除（複数）
            // In put-in mode, a single equipped item anywhere in the selection aborts the batch
            // before any request is sent.
            foreach (ItemData data in m_SelectItemDataList) {
                if (m_PlayerDataManager.ItemManager.CheckEquipItem(data.Uuid)) {
                    return; 
                }
                uuids.Add(data.Uuid);
            }


            if (!m_PlayerDataManager.DiscardItems(uuids)) {
                return;
            }
        }

        connectFlag = ItemManager.ItemConnectFlag.DiscardItem;

        PetStorageItemData[] connectData = new PetStorageItemData[m_ActiveButtonList.Count];
        // Buttons are refreshed from the player's item lookup after the discard. The wait then
        // runs until DelSuccessResponse clears the DiscardItem flag.
        foreach (UIItemPanelButton button in m_ActiveButtonList) {
            button.ItemUpdateCheck( m_PlayerDataManager.ItemManager.GetItemDataFromUuid(button.ItemData.Uuid) );
        }
        
        Singleton<SoundManager>.Instance.PlaySE(SEId.Enter, SoundManager.SEType.System);

        StartCoroutine(ConnectWait(()=> {
            return m_PlayerDataManager.ItemManager.CheckConnectFlag(connectFlag);
        }));
    }

    /// <summary>
    /// 操作コマンド変更のコールバック.
    /// </summary>
    void OnChangeCommand() {
        // Advances one page; ChangeButtonCommand wraps page 3 back to page 1.
        ChangeButtonCommand(commandPanelPage + 1);
    }

    /// <summary>
    /// 鍵を変更する操作のコールバック.
    /// </summary>
    void OnLockCommand() {
        // The popup offers lock or unlock from the button's current state and names the item.
        if (m_ActiveButton == null) { return; }

        Singleton<SoundManager>.Instance.PlaySE(SEId.Warring, SoundManager.SEType.System);

        popUpWindowInactiveTimer.Clear();
        popUpWindow.gameObject.SetActive(true);
        string title = string.Empty;
        string message = string.Empty;
        if (!m_ActiveButton.IsLock) {
            title = systemTextManager.Get("ItemPanelPopUpLockLabel");
            message = systemTextManager.Get("ItemPanelPopUpLockMessage");
        } else {
            title = systemTextManager.Get("ItemPanelPopUpUnLockLabel");
            message = systemTextManager.Get("ItemPanelPopUpUnLockMessage");
        }
        ItemTextManagerData data;
        data = itemTextManager.Get<ItemTextManagerData>(m_ActiveButton.ItemData.Id);
        message = string.Format(message, data.GetName());
        popUpWindow.Initialize(new PopUpMessageWindow(title, message, 1.0f));

        StartCoroutine(PopUpWindow(CallBackLockItem));
    }

    /// <summary>
    /// アイテムロックのコールバック.
    /// </summary>
    void CallBackLockItem() {
        if (m_ActiveButton == null || m_ActiveButton.ItemData == null) {
            return;
        }

        ItemData itemData = m_ActiveButton.ItemData;
        // The lock flag is flipped on the item data before the request, and the resulting UserFlag
        // byte is what gets sent.
        itemData.SetItemLock(!m_ActiveButton.IsLock);

        byte stateFlags = itemData.UserFlag;
        Singleton<SoundManager>.Instance.PlaySE(SEId.Enter, SoundManager.SEType.System);
        // The flag change goes out as a pet storage request for the selected pet, whichever mode
        // is shown.
        Singleton<GameManager>.Instance.PetStorageItemFlagChange(m_PlayerDataManager.GetPetDataByIndex(m_SelectPetListIndex).Index, StorageManager.CreatePetStorageData(itemData), stateFlags);

        //ユーザー状態変更を待っています
        StartCoroutine(ConnectWait(() => {
            // Input stays locked while ItemChangeFlag is set; OnLockResponse redraws for the
            // current mode.
            return m_PlayerDataManager.ItemManager.CheckConnectFlag(ItemManager.ItemConnectFlag.ItemChangeFlag);
        }));
    }

    /// <summary>
    /// 鍵変更告知のコールバック.
    /// </summary>
    public void OnLockResponse() {
        OnCallBackPutInOutChange();
    }

    /// <summary>
    /// 新しいスロットを購入する操作のコールバック.
    /// </summary>
    void OnBuyNewSlot() {
        // Runs the purchase as a coroutine, so it can wait on popups and server replies.
        StartCoroutine(BuyNewSlot());
    }

    /// <summary>
    /// アイテムバッグの購入操作.
    /// </summary>
    IEnumerator BuyNewSlot() {
        // The first step is a choice popup with two extra buttons, placed at y -200 and -400.
        popUpWindowInactiveTimer.Clear();
        popUpWindow.gameObject.SetActive(true);
        PopUpMessageWindow popUpWindowData = new PopUpMessageWindow(systemTextManager.Get("BuyNewItemSlot"), new PopUpMessageWindow.MessageData(new Vector2(0.0f, -100.0f), 1.2f, systemTextManager.Get("BagPanelAddSlotMaxSelectText"), UIWidget.Pivot.Top));
        popUpWindow.Initialize(popUpWindowData);

        popUpWindowData.AddMainPanel(buyNewSlotOrbButton, new Vector3(0.0f, -200.0f), 1.0f);
        popUpWindowData.AddMainPanel(buyNewSlotCourseButton, new Vector3(0.0f, -400.0f), 1.0f);

        int selectId = -1;
        // selectId comes from PopUpSelectWindowData; -1 means the popup was left through the back
        // button.
        yield return StartCoroutine(PopUpSelectWindow((id) => {
            selectId = id;
        }));

        Singleton<SoundManager>.Instance.PlaySE(SEId.Enter, SoundManager.SEType.System);
        // -1 cancels. 0 closes the popup and opens the orb shop. Any other id continues to the
        // price check.
        if (selectId == -1) {
            Singleton<SoundManager>.Instance.PlaySE(SEId.BackPage, SoundManager.SEType.System);
            cancelCheck = false;
            popUpWindow.Close();
            yield break;
        } else if (selectId == 0) {
            Singleton<SoundManager>.Instance.PlaySE(SEId.BackPage, SoundManager.SEType.System);
            cancelCheck = false;
            popUpWindow.Close();

            Singleton<UIMainManager>.Instance.OpenOrbShop(4, 0, true);
            yield break;
        }

        Singleton<SoundManager>.Instance.PlaySE(SEId.Enter, SoundManager.SEType.System);

        string titleMessage = systemTextManager.Get("BuyNewItemSlot");
        string buttonMessage = string.Empty;
        string bodyMessage = string.Empty;
        bool pushCheck = false;
        bool buyOrb = false;

        OrbManager orbManager = Singleton<OrbManager>.Instance;

        // Requests the slot price and the orb count together, then waits for the InitOrbService
        // flag.
        orbManager.ServicePrice( OrbServiceType.ItemSlot );
        orbManager.GetOrbNum();
        yield return StartCoroutine(ConnectWait(() => {
            return Singleton<OrbManager>.Instance.CheckConnectFlag( OrbManager.ConnectFlag.InitOrbService );
        }));
        
        Singleton<SoundManager>.Instance.PlaySE(SEId.Warring,SoundManager.SEType.System);

        int servicePrice = orbManager.GetServicePrice( OrbServiceType.ItemSlot );
        // A price of -1 shows the text keyed BagPanelAddSlotMaxText with pushCheck false.
        // Otherwise buyOrb is set when the price exceeds the orbs held: a price of 50 with 30 orbs
        // leads to the orb buying panel instead of a slot purchase.
        if( servicePrice == -1 ) {
            bodyMessage = systemTextManager.Get("BagPanelAddSlotMaxText");
            buttonMessage = systemTextManager.Get("BagPanelAddSlotWindowButtonErr");
        } else {
            buyOrb = servicePrice > orbManager.OrbNum;
            pushCheck = true;
            if ( buyOrb ) {
                buttonMessage = systemTextManager.Get("MapPanelRestItemAddBuyOrbNum");
            } else {
                buttonMessage = string.Format(systemTextManager.Get("StatusPanelRestItemNum"), systemTextManager.Get("Coin"), servicePrice);
            }
            bodyMessage = string.Format(systemTextManager.Get("BuyNewItemBagSlotText"), servicePrice, orbManager.OrbNum);
        }

        popUpWindowInactiveTimer.Clear();
        popUpWindow.gameObject.SetActive(true);
        popUpWindow.Initialize(new PopUpMessageWindow(titleMessage, buttonMessage, pushCheck,
            new PopUpMessageWindow.MessageData(new Vector2(0.0f, -20.0f), 1.2f, bodyMessage, UIWidget.Pivot.Top)));
        
        bool enter = false;
        // enter is set only when PopUpWindow runs its callback, which it skips when the popup
        // reports code 2.
        yield return StartCoroutine(PopUpWindow(() => { enter = true; }));
        if (!enter) {
            Singleton<SoundManager>.Instance.PlaySE(SEId.BackPage, SoundManager.SEType.System);
            cancelCheck = false;
            popUpWindow.Close();
            yield break;
        }

        Singleton<SoundManager>.Instance.PlaySE(SEId.Enter, SoundManager.SEType.System);

        //購入処理
        if (buyOrb) {
            // 女神の欠片購入画面表示
            Singleton<UIMainManager>.Instance.ChangePanelLoad(UIActiveState.OrbBuyMenu);
            yield break;
        }

        // A loading window stays up while MessageCheck returns 1; the back button clears
        // cancelCheck and the loop then sends MessageAction(3). Here only code 2 counts as going
        // on, and any other code shows the cancellation message.
        cancelCheck = true;
        popUpWindowInactiveTimer.Clear();
        popUpWindow.gameObject.SetActive(true);
        popUpWindow.Initialize(new PopUpLoadingWaitWindow(titleMessage, systemTextManager.Get("StatusPanelConnectionWait"), 4.0f));
        popUpWindow.Open();

        int popMessage = popUpWindow.MessageCheck();
        while (popMessage == 1) {
            if (!cancelCheck) {
                popUpWindow.MessageAction(3);
            }
            yield return 0;
            popMessage = popUpWindow.MessageCheck();
        }

        popUpWindow.Close();

        //キャンセル処理
        if (popMessage != 2) {
            Singleton<SoundManager>.Instance.PlaySE(SEId.BackPage, SoundManager.SEType.System);
            popUpWindowInactiveTimer.Clear();
            popUpWindow.gameObject.SetActive(true);
            popUpWindow.Initialize(new PopUpMessageWindow(titleMessage, systemTextManager.Get("StatusPanelConnectionCancel"), 1.2f));

            StartCoroutine(PopUpWindow(()=> {
                Singleton<SoundManager>.Instance.PlaySE(SEId.Enter, SoundManager.SEType.System);
            }));
            yield break;
        }
        
        Singleton<SoundManager>.Instance.PlaySE(SEId.Enter, SoundManager.SEType.System);
        // The purchase is refused while the shop function is limited.
        if( Singleton<FunctionLimitManager>.Instance.IsLimited( Toram.Common.Systems.GameSystemFlag.Shop ) ) {
            Singleton<SoundManager>.Instance.PlaySE(SEId.Error, SoundManager.SEType.System);
            Singleton<FunctionLimitManager>.Instance.ShowLimitedFunctionMessage(null);
            cancelCheck = false;
            yield break;
        }

        string textMessage = string.Empty;
        // スロット開放試みる
        if( !orbManager.ServiceBuyItemBagSlot(servicePrice)) {
            // A false return from ServiceBuyItemBagSlot reports failure without waiting.
            textMessage = systemTextManager.Get("BuyNewItemSlotTextErr");
        } else {
            // 購入ルートに入る場合
            yield return StartCoroutine(ConnectWait(() => {
                return Singleton<OrbManager>.Instance.CheckConnectFlag(OrbManager.ConnectFlag.ServicePriceBuy);
            }));
            // After the ServicePriceBuy wait, a non-zero error code reports failure.
            if( Singleton<OrbManager>.Instance.ConnectErrCheck(OrbManager.ConnectFlag.ServicePriceBuy) != 0) {
                textMessage = systemTextManager.Get("BuyNewItemSlotTextErr");
            } else {
                textMessage = systemTextManager.Get("BuyNewItemSlotText");
            }
        }
        // The result popup's callback only plays a sound; the list is not redrawn here.
        popUpWindowInactiveTimer.Clear();
        popUpWindow.gameObject.SetActive(true);
        popUpWindow.Initialize(new PopUpMessageWindow(titleMessage, textMessage, 1.2f));
        StartCoroutine(PopUpWindow(() => {
            Singleton<SoundManager>.Instance.PlaySE(SEId.Enter, SoundManager.SEType.System);
        }));
    }

    /// <summary>
    /// 選択状態を解除する.
    /// </summary>
    void ItemDeSelect() {
        // Resets the selection state: the bag panel is hidden, the list returns to its prompt, the
        // lock collider is turned off, and m_ActiveButton and every listed button are deselected.
        // m_SelectItemDataList is not touched, so callers that need it empty clear it themselves.
        BagPanelAnchor.TweenPosition(Vector3.zero, 0.05f);
        
        m_UIPetItemListManager.Check = false;
        m_UIPetItemListManager.Close = true;
        lockPanelCollider.enabled = false;

        if (m_ActiveButton != null) {
            m_ActiveButton.DeSelect();
        }
        m_ActiveButton = null;
        foreach (UIItemPanelButton button in m_ActiveButtonList) {
            button.DeSelect();
        }
        m_ActiveButtonList.Clear();
        m_UIPetItemListManager.TopLabel(systemTextManager.Get("ItemPanelSelect"));
    }
    
    /// <summary>
    /// ポップアップウィンドウを起動する.
    /// </summary>
    /// <param name="callBack">戻り地点.</param>
    /// <returns></returns>
    IEnumerator PopUpWindow(System.Action callBack) {
        // Shared wait for a one-answer popup. cancelCheck stays true while it runs and blocks
        // OnPress. Clearing it through the back button makes the loop send MessageAction(2) each
        // frame until the popup reports a non-zero code.
        m_UIPetItemListManager.Close = true;
        cancelCheck = true;

        popUpWindow.Open();
        int message = popUpWindow.MessageCheck();
        while (message == 0) {
            if (!cancelCheck) {
                popUpWindow.MessageAction(2);
            }
            message = popUpWindow.MessageCheck();
            yield return 0;
        }

        // The 0.8-second inactive timer starts as the popup closes.
        popUpWindow.Close();
        popUpWindowInactiveTimer.SetTimer(0.8f);
        cancelCheck = false;
        // Code 2 or a null callback ends here, and the item detail view comes back if an item is
        // still selected. Any other non-zero code runs the callback.
        if (callBack == null || message == 2) {
            if (m_ActiveButton != null && m_ActiveButton.ItemData != null) {
                m_UIPetItemListManager.Close = false;
                m_UIPetItemListManager.Check = false;
            }
            lockPanelCollider.enabled = false;
            yield break;
        }

        callBack();
    }

    /// <summary>
    /// ポップアップウィンドウを起動する.
    /// </summary>
    /// <param name="callBack">戻り地点.</param>
    /// <returns></returns>
    IEnumerator PopUpSelectWindow(System.Action<int> callBack) {
        // Waits until PopUpSelectWindowData stores an id or the back button clears cancelCheck. In
        // the second case the callback receives -1.
        popUpSelectId = -1;
        m_UIPetItemListManager.Close = true;
        cancelCheck = true;

        popUpWindow.Open();
        while (popUpSelectId == -1 && cancelCheck) {
            if (!cancelCheck) {
                popUpWindow.MessageAction(2);
            }
            yield return 0;
        }

        popUpWindow.Close();
        popUpWindowInactiveTimer.SetTimer(0.8f);
        cancelCheck = false;
        if (callBack == null) {
            yield break;
        }
        callBack(popUpSelectId);
    }

    /// <summary>
    /// ポップアップのボタンを選択する時のデータ.
    /// </summary>
    /// <param name="param">返却用の数字.</param>
    public void PopUpSelectWindowData(int param) {
        // Storing any value other than -1 ends PopUpSelectWindow's loop on its next frame.
        popUpSelectId = param;
    }

    /// <summary>
    /// アイテム受取から表示するタイマー部分.
    /// </summary>
    /// <param name="func">何かね.</param>
    /// <returns></returns>
    IEnumerator ConnectWaitCheck(System.Func<bool> func, System.Action callBack) {
        // Polls func each frame while it returns true. After 0.5 seconds a loading model is shown,
        // and it is destroyed when the wait ends. Unlike ConnectWait, it neither locks input nor
        // redraws; the callback runs at the end.
        float waitTime = 0.5f;
        GameObject loadObject = null;

        if (func != null) {
            DebugLog.Log("ConnectWaitCheck:000");
            while (func()) {
                DebugLog.Log("ConnectWaitCheck:111");
                waitTime -= Time.deltaTime;
                if (waitTime < 0.0f && loadObject == null) {
                    loadObject = UILoadingBar.GetLoadingModel(transform, true);
                }
                yield return 0;
            }
        }

        if (loadObject != null) {
            Destroy(loadObject.gameObject);
        }

        if (callBack != null) {
            callBack();
        }

        yield break;
    }

    /// <summary>
    /// アイテム表示用のウエイト.
    /// </summary>
    /// <param name="func">何かね.</param>
    /// <returns></returns>
    IEnumerator ConnectWait(System.Func<bool> func) {
        // Locks input for the whole wait and shows the loading model after half a second. It
        // finishes with ItemList(true), so the current bag is redrawn even if it would otherwise
        // be refused. A null func skips the wait but still redraws.
        float waitTime = 0.5f;
        GameObject loadObject = null;
        inputLock = true;

        if (func != null) {
            while (func()) {
                waitTime -= Time.deltaTime;
                if (waitTime < 0.0f && loadObject == null) {
                    loadObject = UILoadingBar.GetLoadingModel(transform, true);
                }
                yield return 0;
            }
        }

        if (loadObject != null) {
            Destroy(loadObject.gameObject);
        }
        inputLock = false;

        ItemList(true);
    }
    #endregion
}
