/*
 * Drives the pet list screen, including the pet buttons, a 3D preview of the selected pet, a
 * property panel that slides and resizes, and the equip, bag and recycle buttons. initListItem
 * builds one button per pet, and clicks on those buttons run the OnPetItemClick coroutine, which
 * changes the selection, the preview and the button states. Handlers call GameManager, and the
 * matching response methods update PlayerDataManager, the spawned pet and the labels. The panel
 * layout is never set directly: callers only write proState, and LateUpdate passes it to
 * PropertyPanelCheck, which re-tweens only when it differs from panelState. SetPetButtonEnable
 * caches its arguments so that Update can reapply them when battle activity changes.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using Toram.Common.Pets;
using Toram.Common.Trophies;
using Toram.Common.Items;
using Toram.Common;
using Toram.Common.Operations.Main.Pet;

public class UIPetListManager : Singleton<UIPetListManager>
{
    /// <summary>
    /// Panel heights, in local units, used for both the background's y scale and the scroll bar
    /// height. For example, Open gives 200, FullOpen gives 450, and the bar gets 10 less.
    /// </summary>
    private const int PROPERTY_OPEN = 200;
    private const int PROPERTY_FULL = 450;
    /// <summary>
    /// X offset that slides the property panel button off screen, applied only in the Close state.
    /// </summary>
    private const int PROPERTY_HIDE = 800;
    /// <summary>
    /// Y positions of the panel top for Check, Open and FullOpen. Each is 45 above the height of
    /// its state (245 = 200 + 45, 495 = 450 + 45).
    /// </summary>
    private const int PROPERTY_TOP = 45;
    private const int PROPERTY_TOP_OPEN = 245;
    private const int PROPERTY_TOP_FULL = 495;

    private enum BattleState
    {
        Battel = 0,
        Home = 1
    }
    /// <summary>
    /// The numeric values are used as indexes into the five-entry arrays in PropertyPanelCheck, so
    /// the order and count of members must stay in step with those arrays.
    /// </summary>
    private enum PropertyPanelState
    {
        Non = 0,
        Close = 1,
        Check = 2,
        Open = 3,
        FullOpen = 4,
    };
    /// <summary>
    /// Requested panel state; handlers write it, and LateUpdate applies it.
    /// </summary>
    private PropertyPanelState proState = PropertyPanelState.Close;

    [SerializeField]
    private GameObject addPetButton;
    private GameObject addPetButtonObj;
    [SerializeField]
    private GameObject petListPanel;

    [SerializeField]
    private GameObject propertyPanelTop;
    [SerializeField]
    private GameObject propertyPanelButton;
    [SerializeField]
    private GameObject propertyPanelBackground;
    [SerializeField]
    private UISprite propertyPanelButtonIcon;
    [SerializeField]
    private UIScrollBar propertyPanelTextBar;
    [SerializeField]
    private Camera scrollCamera;
    private UIIruna2Viewport scrollView;
    [SerializeField]
    private Transform scrollTopBar;
    [SerializeField]
    private Transform scrollBottomBar;

    [SerializeField]
    private GameObject propertyPanelTopObject;
    [SerializeField]
    private UILabel propertyPanelItemLabel;
    [SerializeField]
    private UILabel propertyPanelButtonLabel;

    [SerializeField]
    private GameObject battelButton;
    [SerializeField]
    private GameObject petBagButton;
    [SerializeField]
    private GameObject petDelButton;
    [SerializeField]
    private UILabel TextListLabel;

    [SerializeField]
    private UIScrollWindow scrollListWindow;

    /// <summary>
    /// Every pet button created by AddPetItem, in creation order; RefreshPetItemsPos walks this
    /// list to close the gap left by a removed pet.
    /// </summary>
    private List<GameObject> objBtnList = new List<GameObject>();
    /// <summary>
    /// Pet buttons keyed by pet index; a duplicate index replaces the earlier entry.
    /// </summary>
    private Dictionary<int, UIOptionButton> buttonList = new Dictionary<int, UIOptionButton>();

    [SerializeField]
    protected GameObject optionButton;
    private UIOptionButton selectPetItem;

    [SerializeField]
    private Transform playerView;
    [SerializeField]
    private UILabel changeLabel;
    /// <summary>
    /// Last seen value of IsBattleActive, which Update compares against to detect a change.
    /// </summary>
    private bool changeBattleActiveFlag;
    /// <summary>
    /// Spawn point for the next list row. Initialize sets it to (160, -50, 0), and each AddPetItem
    /// lowers y by 100.
    /// </summary>
    private Vector3 position = Vector3.zero;
    /// <summary>
    /// List item that was last slid left; its SpringPosition also serves as a busy flag in
    /// OnPetItemClick.
    /// </summary>
    private GameObject lastMoveObject = null;

    [SerializeField]
    private GameObject windowPanel;
    private OptionChat optionChat;
    public Vector3 PetPosition { get; set; }
    public Quaternion PetQuaternion { get; set; }
    public Transform PetParent { get; set; }
    /// <summary>
    /// Index of the pet currently previewed; 0 means no pet is selected, which makes the next click
    /// open the property panel.
    /// </summary>
    private int lastPetIndex = 0;
    private BattleState buttonBattleState;
    private ItemTextManager itemTextManager;
    private ItemPropertyTextManager itemPropertyManager;
    private SystemTextManager systemTextManager;
    private UIOptionButton lastSelectPetItem;
    /// <summary>
    /// Height of the property text label, recorded by setListText; PropertyPanelCheck uses it as
    /// the minimum scroll area.
    /// </summary>
    private float scrollHeight = 0;

    PlayerDataManager playerDataManager;

    /// <summary>
    /// Recycle rewards per pet index, filled by OnPetDelItemResponse and read through
    /// GetRewardData.
    /// </summary>
    private Dictionary<int, RewardData[]> rewardData = new Dictionary<int, RewardData[]>();

    /// <summary>
    /// Arguments of the last SetPetButtonEnable call that got past its menu check, reused by
    /// Update.
    /// </summary>
    public byte lastFlag = 0;
    public byte lastHome = 0;
    /// <summary>
    /// Panel state that has already been applied. It starts as Non while proState starts as Close,
    /// so the first LateUpdate lays the panel out as closed.
    /// </summary>
    private PropertyPanelState panelState = PropertyPanelState.Non;

    /// <summary>
    /// recycleFailure and recycleSuccess record the outcome of the last recycle until
    /// CheckPetRecycle consumes it.
    /// </summary>
    private bool recycleFailure = false;
    private bool recycleSuccess = false;
    public bool RecycleFailure { get { return recycleFailure; } }

    // Use this for initialization
    void Start()
    {
        if (systemTextManager == null)
        {
            systemTextManager = (SystemTextManager)Singleton<LocalizeManager>.Instance.Get(LocalizeManager.LocalizeType.System);
        }

        if (itemTextManager == null)
        {
            itemTextManager = (ItemTextManager)Singleton<LocalizeManager>.Instance.Get(LocalizeManager.LocalizeType.Item);
        }

        if (itemPropertyManager == null)
        {
            itemPropertyManager = (ItemPropertyTextManager)Singleton<LocalizeManager>.Instance.Get(LocalizeManager.LocalizeType.ItemProperty);
        }

        // Start must fill playerDataManager, because Update reads it on every frame.
        playerDataManager = PlayerDataManager.FindPlayer().GetComponent<PlayerDataManager>();

        //@ ペット一覧画面が表示していることを通知
        playerDataManager.isUIPetListOpen = true;

        changeLabel.enabled = changeBattleActiveFlag;
		// scrollView must be set before the first PropertyPanelCheck, or the viewport resize and
		// scroll steps there are skipped.
		scrollView = scrollCamera.GetComponent<UIIruna2Viewport>();

        PropertyTopLabelName(systemTextManager.Get("PetPanelSelect"));
        
        Initialize();
    }

    void Update()
    {
        // Polls battle activity on each frame; when it changes, the change label is toggled and
        // the cached button state is reapplied, which enables or disables the equip button.
        if (changeBattleActiveFlag != playerDataManager.PlayerActionManager.IsBattleActive)
        {
            changeBattleActiveFlag = playerDataManager.PlayerActionManager.IsBattleActive;
            changeLabel.enabled = changeBattleActiveFlag;
            SetPetButtonEnable(lastFlag, lastHome);
        }
    }

    void LateUpdate()
    {
        // Applies proState once per frame; unchanged states return at once inside
        // PropertyPanelCheck.
        PropertyPanelCheck(proState);
    }

    private void PropertyTopLabelName(string text)
    {
        propertyPanelItemLabel.text = text;
        propertyPanelItemLabel.transform.localScale = Vector3.one;
    }

    /// <summary>
    /// Handles a tap on a pet row. It shows the blocking window panel, or advances the guide while
    /// a guide is playing, then selects the pet and updates its button states and property text. It
    /// slides the row 70 units left, slides the previous row back, and swaps the preview, waiting
    /// for it to load before it records the selection and hides the window panel.
    /// </summary>
    public IEnumerator OnPetItemClick(GameObject listItem)
    {
        if( Singleton<UIMainManager>.Instance.guideIsPlaying() ){
            Singleton<UIMainManager>.Instance.notifyGuideMove();
        }else{
            windowPanel.SetActive( true );
        }
        
        // While the previous row is still springing, the click is dropped, so rapid taps cannot
        // stack slide offsets.
        if (lastMoveObject != null && (lastMoveObject.GetComponent<SpringPosition>()).enabled)
        {
            windowPanel.SetActive( false );
            yield break;
        }

        selectPetItem = listItem.GetComponent<UIOptionButton>();

        // Only the first selection opens the panel, and only from Close or Check. An Open or
        // FullOpen panel keeps its size.
        if (lastPetIndex == 0)
        {
            if( proState == PropertyPanelState.Close || proState == PropertyPanelState.Check ){
                proState = PropertyPanelState.Open;
            }
        }

        PropertyTopLabelName(selectPetItem.GetOptionName);

        PlayerDataManager playerdata = PlayerDataManager.GetPlayerDataManager();
        PetData petData = playerdata.GetPetDataByPetIndex((byte)selectPetItem.GetOptionId);
        playerdata.CurrentPet = petData;
        byte flag = 1;
        byte home = 0;
        // Flag bit 2 marks the pet that is out, giving SetPetButtonEnable(2, 1): delete is
        // disabled and the equip button reads as take off. Any other pet gets (1, 0).
        if ((petData.Flag & (2)) != 0)
        {
            flag = 2;
            home = 1;
        }
        else if ((petData.Flag & (1)) == 0)
        {
            // Bit 1 clear is the new state that AddPetItem labels. The pet is unmarked on the
            // server side, and the row is re-initialized with an empty sub text so the label
            // disappears.
            Singleton<GameManager>.instance.PetUnsetNew((byte)selectPetItem.GetOptionId);
            selectPetItem.Initialize(
                selectPetItem.GetOptionName,
                selectPetItem.GetOptionText.text,
                string.Empty,
                selectPetItem.GetOptionId
            );
        }

        SetPetButtonEnable(flag, home);

        // The moved flag keeps a row that is already slid from moving another 70 units when it is
        // tapped again.
        if (!selectPetItem.moved)
        {
            Vector3 mvVector = selectPetItem.transform.localPosition;
            mvVector.x -= 70;
            SpringPosition.Begin(listItem, mvVector, selectPetItem.GetComponent<SpringPosition>().strength);
            selectPetItem.moved = true;
        }

        // Moving the previous row right by 70 undoes its earlier slide and returns it to the
        // column.
        if (lastMoveObject != null && listItem != lastMoveObject)
        {
            Vector3 mvRevertVector = lastMoveObject.transform.localPosition;
            mvRevertVector.x += 70;
            SpringPosition.Begin(lastMoveObject, mvRevertVector, lastMoveObject.GetComponent<SpringPosition>().strength);
            lastMoveObject.GetComponent<UIOptionButton>().moved = false;
        }

        short storageNum = 0;
        if (petData != null)
        {
            storageNum = petData.Storage;
        }
        setListText(petData.Id, storageNum);

        // The preview is offset by 1 on x from PetPosition. The same offset is used in AddPetItem
        // and OnPetDelItemResponse so the preview always sits in the same place.
        Vector3 petVector3 = PetPosition;
        petVector3.x += 1;
        // The preview is rebuilt only when a different pet is chosen; tapping the same pet again
        // keeps the current model.
        if (lastPetIndex != selectPetItem.GetOptionId)
        {
            //@ 今のプレビューを消す
            TargetableListManagerBase<PetMobManager>.Instance.DestroyPetPreview();

            //@ チェックしたペット装備をプレビューする
            yield return StartCoroutine(TargetableListManagerBase<PetMobManager>.Instance.ShowPetPreviewIEnumerator(petData.Id, petData.Model, petVector3, PetQuaternion, PetParent, gameObject.transform));
        }
        lastMoveObject = listItem;
        lastPetIndex = selectPetItem.GetOptionId;
        if( windowPanel.activeSelf ){
            windowPanel.SetActive( false );
        }
    }

    /// <summary>
    /// Enables the equip, bag and delete buttons from a mode value and sets the equip label from
    /// home. For example, (2, 1) enables equip and bag, disables delete and shows the take-off
    /// text. Mode values other than 0, 1 and 2 leave the enabled states unchanged but still update
    /// the label.
    /// </summary>
    public void SetPetButtonEnable(byte isEnabled = 0, byte home = 0)
    {
        // Outside the pet menu state nothing is cached, so Update reapplies the last call that
        // happened inside that state.
        if (Singleton<UIMainManager>.instance.ActiveState != UIActiveState.PetMenu)
        {
            return;
        }
        lastFlag = isEnabled;
        lastHome = home;

        // home is cast straight to BattleState, so 0 means the equip action and 1 means the
        // retreat action in OnPetBattleEvent.
        buttonBattleState = (BattleState)home;

        // With no current pet every button is disabled whatever the mode value.
        if (isEnabled == 0 || PlayerDataManager.GetPlayerDataManager().CurrentPet == null)
        {
            battelButton.GetComponent<UIImageButton>().isEnabled = false;
            petBagButton.GetComponent<UIImageButton>().isEnabled = false;
            petDelButton.GetComponent<UIImageButton>().isEnabled = false;
        }
        else if (isEnabled == 1)
        {
            battelButton.GetComponent<UIImageButton>().isEnabled = true;
            petBagButton.GetComponent<UIImageButton>().isEnabled = true;
            petDelButton.GetComponent<UIImageButton>().isEnabled = true;
        }
        else if (isEnabled == 2)
        {
            battelButton.GetComponent<UIImageButton>().isEnabled = true;
            petBagButton.GetComponent<UIImageButton>().isEnabled = true;
            petDelButton.GetComponent<UIImageButton>().isEnabled = false;
        }

        if (buttonBattleState == BattleState.Battel)
        {
            battelButton.GetComponentInChildren<UILabel>().text = systemTextManager.Get("PetPanelEquipButton");
        }
        else
        {
            battelButton.GetComponentInChildren<UILabel>().text = systemTextManager.Get("PetPanelTakeOffButton");
        }

        // During battle the equip button is forced off after all other rules have run.
        if (playerDataManager.PlayerActionManager.IsBattleActive)
        {
            battelButton.GetComponent<UIImageButton>().isEnabled = false;
        }
    }

    /// <summary>
    /// Writes the property text for a pet. It formats a header with the storage count, then adds
    /// one line per status parameter from PetStatusManager. It stores the resulting label height so
    /// the scroll area can cover text taller than the panel.
    /// </summary>
    private void setListText(int id, short storageNum)
    {
        if( systemTextManager == null ){
            systemTextManager = (SystemTextManager)Singleton<LocalizeManager>.Instance.Get(LocalizeManager.LocalizeType.System);
        }

        if (itemPropertyManager == null)
        {
            itemPropertyManager = (ItemPropertyTextManager)Singleton<LocalizeManager>.Instance.Get(LocalizeManager.LocalizeType.ItemProperty);
        }

        Dictionary<int, int> parameters = TargetableListManagerBase<PetMobManager>.Instance.PetStatusManager.GetParameters(id);
        TextListLabel.text = string.Format(systemTextManager.Get("ItemPanelPropertyPETEquip"), systemTextManager.Get("ItemlType37"), storageNum);
        string text = string.Empty;
        foreach (KeyValuePair<int, int> parameter in parameters)
        {
            text = text + "\n" + UIItemProperty.AddCapProperty((short)parameter.Key, (short)parameter.Value, itemPropertyManager, systemTextManager);
        }
        TextListLabel.text += text;
        // The height is used only the next time PropertyPanelCheck sees a state change.
        scrollHeight = TextListLabel.height;
    }

    public void OnPetBagEvent()
    {
        DebugLog.Log("OnPetBagEvent.:" + selectPetItem.GetOptionId);
        Singleton<UIMainManager>.Instance.ChangePanelLoad(UIActiveState.PetBagView);
    }

    /// <summary>
    /// Sends a battle or retreat request according to the state last set by SetPetButtonEnable. The
    /// result comes back through OnPetBattleResponse.
    /// </summary>
    public void OnPetBattleEvent()
    {
        if( Singleton<UIMainManager>.Instance.guideIsPlaying() ){
            Singleton<UIMainManager>.Instance.notifyGuideMove();
        }

        if (buttonBattleState == BattleState.Battel)
        {
            Singleton<GameManager>.Instance.PetBattle((byte)selectPetItem.GetOptionId);
        }
        else
        {
            Singleton<GameManager>.Instance.PetRetreat((byte)selectPetItem.GetOptionId);
        }
    }

    /// <summary>
    /// Closes the property panel and hands the selected row to UIPetItemPanel.PetRecycle. Without a
    /// selection only the panel closes.
    /// </summary>
    public void OnPetDelItemClick(GameObject listItem)
    {
        proState = PropertyPanelState.Close;

        if (selectPetItem != null)
        {
            playerView.GetComponent<UIPetItemPanel>().PetRecycle(selectPetItem);
        }
    }

    /// <summary>
    /// Applies a finished recycle. It stores the rewards, removes the row and the pet data, resets
    /// the selection and panel, and previews the first remaining pet with bit 2 if there is one. It
    /// then disables all buttons, marks success and resizes the list.
    /// </summary>
    public void OnPetDelItemResponse(RewardResponseData rewardResponse, int petIndex)
    {
        // A repeated pet index overwrites the earlier reward entry instead of throwing.
        if( rewardData.ContainsKey( petIndex) ){
            rewardData[petIndex] = rewardResponse.RewardItem;
        }else{
            rewardData.Add(petIndex, rewardResponse.RewardItem);
        }

        Singleton<UIPetListManager>.Instance.RefreshPetItemsPos(lastMoveObject);
        Singleton<GameManager>.Instance.ClearPetBonus(0);
        // Setting panelState to Non forces PropertyPanelCheck to re-lay out the closed panel even
        // when proState was already Close.
        panelState = PropertyPanelState.Non;
        proState = PropertyPanelState.Close;
        lastPetIndex = 0;

        PropertyTopLabelName(systemTextManager.Get("PetPanelSelect"));

        PlayerDataManager playerdata = PlayerDataManager.GetPlayerDataManager();
        PetData petData = playerdata.GetPetDataByPetIndex((byte)selectPetItem.GetOptionId);
        PlayerDataManager.GetPlayerDataManager().RemovePetItem(petData);
        List<PetData> petlist = PlayerDataManager.GetPlayerDataManager().PetList;

        TargetableListManagerBase<PetMobManager>.Instance.DestroyPetPreview();
        Vector3 PetVector3;
        // Only the first pet found with bit 2 is previewed and made current; if none has it, no
        // preview is shown.
        for (int i = 0; i < petlist.Count; ++i)
        {
            if ((petlist[i].Flag & (2)) != 0)
            {
                PetData pData = playerdata.GetPetDataByPetIndex(petlist[i].Index);
                playerdata.CurrentPet = pData;
                PetVector3 = PetPosition;
                PetVector3.x += 1;
                TargetableListManagerBase<PetMobManager>.Instance.ShowPetPreview(pData.Id, pData.Model, PetVector3, PetQuaternion, PetParent, gameObject.transform);
                break;
            }
        }

        SetPetButtonEnable(0, 0);
        recycleFailure = false;
        recycleSuccess = true;

        // The list area is resized to the new count, plus one row for the add button.
        SetScrollListWindow(petlist.Count);
        if (scrollListWindow != null)
        {
            scrollListWindow.ResetDragCamera();
        }
    }

    public void RecyclePetFailure()
    {
        recycleFailure = true;
        recycleSuccess = false;
    }

    public void ClearRewardData()
    {
        rewardData.Clear();
    }

    /// <summary>
    /// Returns false once after a recycle has succeeded or failed, clearing both flags, and returns
    /// true when no result is pending. A second call after a result therefore returns true.
    /// </summary>
    public bool CheckPetRecycle()
    {        
        if( recycleFailure || recycleSuccess ){
            recycleFailure = false;
            recycleSuccess = false;
            return false;
        }
        return true;
    }

    /// <summary>
    /// Returns null for a pet index with no recycle reward stored.
    /// </summary>
    public RewardData[] GetRewardData(int petIndex)
    {
        if( rewardData.ContainsKey( petIndex) ){
            return rewardData[petIndex];
        }else{
            return null;
        }
    }

    /// <summary>
    /// Remembers which row carries the equipped label so that ShowBattleLabelText can clear it
    /// later.
    /// </summary>
    public void SetLastSelectPetItem(UIOptionButton button, string petName = "")
    {
        lastSelectPetItem = button;
    }

    /// <summary>
    /// Moves the equipped label to the selected row. The previous row loses its label, and its
    /// pet's Flag is zeroed, which drops both bits.
    /// </summary>
    public void ShowBattleLabelText()
    {

        if (lastSelectPetItem != null)
        {
            lastSelectPetItem.GetOptionText.text = string.Empty;
            PlayerDataManager playerdata = PlayerDataManager.GetPlayerDataManager();
            PetData petData = playerdata.GetPetDataByPetIndex((byte)lastSelectPetItem.GetOptionId);
            petData.Flag = 0x00;
        }
        selectPetItem.GetOptionText.text = systemTextManager.Get("PetPanelEquipLabel");
        lastSelectPetItem = selectPetItem;
    }

    public void HideBattleLabelText()
    {
        selectPetItem.GetOptionText.text = string.Empty;
    }

    /// <summary>
    /// Lays out the panel for a state, tweening each part over 0.1 s. For Open: background y scale
    /// 200, bar height 190 at y 195, top at 245, button at x 0. For Close: everything is 0 and the
    /// button slides to x -800. Check matches Close except that the top is at 45 and the button
    /// stays in place.
    /// </summary>
    private void PropertyPanelCheck(PropertyPanelState state)
    {
        if (panelState == state)
        {
            return;
        }

        panelState = state;

        // Non, Close and Check give height 0, Open gives 200, and FullOpen gives 450.
        int panelPosition = panelState < PropertyPanelState.Open ? 0
            : panelState == PropertyPanelState.Open ? PROPERTY_OPEN : PROPERTY_FULL;

        int hidePosition = panelState != PropertyPanelState.Close ? 0 : PROPERTY_HIDE;

        // Indexed by the enum value, so Non and Close both put the top at 0.
        int topPosition = new int[]{ 0, 0, PROPERTY_TOP, PROPERTY_TOP_OPEN, PROPERTY_TOP_FULL}[(int)panelState];

        TweenPosition.Begin(propertyPanelTop, 0.1f, Vector3.up * topPosition);
        TweenPosition.Begin(propertyPanelButton, 0.1f, new Vector3(-hidePosition, 0f, 0f));
        TweenScale.Begin(propertyPanelBackground, 0.1f, new Vector3(1f, panelPosition, 0f));
        propertyPanelButtonIcon.spriteName = (panelState == PropertyPanelState.FullOpen) ? "scrol_bar3_minus" : "scrol_bar3_plas";
        propertyPanelButtonIcon.MarkAsChanged();
        TweenHeight.Begin(propertyPanelTextBar.background, 0.1f, panelPosition - 10);
        TweenHeight.Begin(propertyPanelTextBar.foreground, 0.1f, panelPosition - 10);
        TweenPosition.Begin(propertyPanelTextBar.gameObject, 0.1f, new Vector3(545f, panelPosition - 5f, 0f));
        // At height 0 the bar is scaled to zero, which hides it.
        propertyPanelTextBar.transform.localScale = panelPosition > 0f ? Vector3.one : Vector3.zero;

        if (scrollView != null)
        {
            scrollView.topLeft.localPosition = Vector3.up * panelPosition;
        }

        // The scroll area is the larger of the text height and the panel height. For example, text
        // 320 with Open 200 gives 320, and text 120 gives 200.
        int scrPos = 0;
        if (scrollHeight > panelPosition)
        {
            scrPos = (int)scrollHeight;
        }
        else
        {
            scrPos = panelPosition;
        }

        if (scrollView != null)
        {
            scrollView.ScrollArea(Vector3.zero, new Vector2(0f, scrPos));
        }

        scrollTopBar.localPosition = Vector3.up * 10f;
        scrollBottomBar.localPosition = Vector3.down * (panelPosition - 10f);

        // Open lowers the top object to y -100, FullOpen raises it to 30, and the zero-height
        // states park it at y -800.
        if (panelPosition > 0)
        {
            if (state == PropertyPanelState.Open)
            {
                TweenPosition.Begin(propertyPanelTopObject, 0.1f, new Vector3(-2542f, -100f, 0f));
            }
            else
            {
                TweenPosition.Begin(propertyPanelTopObject, 0.1f, new Vector3(-2542f, 30f, 0f));
            }
        }
        else
        {
            TweenPosition.Begin(propertyPanelTopObject, 0.1f, new Vector3(-2542f, -800f, 0f));
        }
        // Label keys indexed by state, so Non and Close pass an empty key.
        string[] buttonLabel = { string.Empty, string.Empty , "DetailsOpen", "DetailsOpen" , "DetailsClose"};
        if( systemTextManager == null ){
            systemTextManager = (SystemTextManager)Singleton<LocalizeManager>.Instance.Get(LocalizeManager.LocalizeType.System);
            ButtonLabel(systemTextManager.Get("DetailsClose"));
        }else{
            ButtonLabel(systemTextManager.Get(buttonLabel[(int)panelState]));
        }
    }

    private void ButtonLabel(string text)
    {
        propertyPanelButtonLabel.text = text;
        propertyPanelButtonLabel.transform.localScale = Vector3.one;
    }

    /// <summary>
    /// Cycles the panel through Close, Open, FullOpen, Check and then Open again. Leaving Check
    /// rebuilds the property text from the current pet first.
    /// </summary>
    private void OnChangeClick()
    {
        if( proState == PropertyPanelState.Close ){
            proState = PropertyPanelState.Open;
        }
        else if( proState == PropertyPanelState.Open ){
            proState = PropertyPanelState.FullOpen;
        }else if( proState == PropertyPanelState.FullOpen ){
            proState = PropertyPanelState.Check;
        }
        else if( proState == PropertyPanelState.Check ){

            short storageNum = 0;
            PetData petData = PlayerDataManager.GetPlayerDataManager().CurrentPet;
            proState = PropertyPanelState.Open;
            if (petData != null)
            {
                storageNum = petData.Storage;
            }
            setListText(petData.Id, storageNum);
        }
    }

    private void OnPetAddItemClick()
    {
        Singleton<UIMainManager>.Instance.OpenOrbShop(105,0,true);
    }

    /// <summary>
    /// Rebuilds the list from the server pet array. It clears the stored pet list and both button
    /// collections, then adds the rows, recreates the add button and sizes the scroll area. An
    /// empty or null array leaves only the add button and does not resize.
    /// </summary>
    public void initListItem(PetData[] petArry)
    {
        PlayerDataManager.GetPlayerDataManager().PetList.Clear();
        objBtnList.Clear();
        buttonList.Clear();

        if (petArry != null && petArry.Length > 0)
        {
            int petCount = petArry.Length;
            PetData petData = null;
            bool guidePetAdded = false;

            // During the pet activation guide step only the first pet whose id matches one of two
            // values is added, and it is marked for highlight. Other pets are skipped.
            if (Singleton<UIMainManager>.Instance.guideIsPlaying())
            {
                if (Singleton<UIMainManager>.Instance.getCurGuideProgress() == GuideMgr.GUIDE_STEP.GUIDE_ACTIVE_PET)
                {
                    for (int i = 0; i < petCount; ++i)
                    {
                        if (petArry[i].Id == 50010 || petArry[i].Id == 50800)
                        {
                            if (!guidePetAdded)
                            {
                                guidePetAdded = true;
                                AddPetItem(petArry[i], true);
                            }
                            else
                            {
                                AddPetItem(petArry[i]);
                            }
                            break;
                        }
                    }
                }
            }
            else
            {
                // The first pet is flagged, but AddPetItem uses that flag only while a guide is
                // playing.
                for (int idx = 0; idx < petCount; ++idx)
                {
                    petData = petArry[idx];
                    AddPetItem(petData, idx == 0);
                }
            }
        }

        // Runs as a coroutine so the add button is rebuilt one short wait later, at the position
        // after the last row.
        StartCoroutine(UpdateAddPetButtonObjPosition(0.3f));

        if (petArry != null && petArry.Length > 0)
        {
            SetScrollListWindow(petArry.Length);
        }
    }

    private void SetScrollListWindow(int len)
    {
        if (scrollListWindow != null)
        {
            UIScrollWindow sw = scrollListWindow.GetComponent<UIScrollWindow>();
            if (sw != null)
            {
                // Each row is 100 high, plus one row for the add button; for example, 3 pets give
                // a height of 400.
                sw.ScrollArea(Vector3.zero, new Vector2(0f, (len + 1) * 100));
            }
        }
    }

    /// <summary>
    /// Resets the row spawn point, disables all buttons and requests the pet list from the server.
    /// </summary>
    private void Initialize()
    {
        optionChat = Singleton<OptionManager>.Instance.OptionChat;

        position = new Vector3(0f, -50f, 0f);
        position.x += 160f;
        SetPetButtonEnable();
        Singleton<GameManager>.Instance.PetGetList();
    }

    /// <summary>
    /// Applies the result of an equip or retreat. A PetIndex above 0 means a pet came out: its
    /// bonus, flag 2, label and spawned model are set. Otherwise the current pet returns to flag 1
    /// and its model and bonus are removed. Both paths refresh the equipped status.
    /// </summary>
    public void OnPetBattleResponse(ChangePetResponse responseObject)
    {
        if (responseObject.PetIndex > 0)
        {

            PetData pData = PlayerDataManager.GetPlayerDataManager().GetPetDataByPetIndex(responseObject.PetIndex);

            SetPetButtonEnable(2, 1);
            ShowBattleLabelText();

            TargetableListManagerBase<PetMobManager>.Instance.DestroyPet();
            TargetableListManagerBase<PetMobManager>.Instance.ShowPet(pData);

            Singleton<GameManager>.Instance.SetPetBonus(0, pData.Id);
            PlayerDataManager.GetPlayerDataManager().ChangePetFlag(pData.Index, 2);
        }
        else
        {
            // The retreat path reads CurrentPet, so a pet must have been selected or loaded as
            // current before a retreat response arrives.
            Singleton<GameManager>.Instance.ClearPetBonus(0);
            PlayerDataManager.GetPlayerDataManager().ChangePetFlag(PlayerDataManager.GetPlayerDataManager().CurrentPet.Index, 1);
            HideBattleLabelText();
            SetPetButtonEnable(1);
            TargetableListManagerBase<PetMobManager>.Instance.DestroyPet();
        }
        PlayerDataManager.GetPlayerDataManager().UpdateStatusEquip(false);
    }

    /// <summary>
    /// Closes the gap left by a removed row. Rows below it move up 100, the row is hidden rather
    /// than destroyed, and the add button moves up 100. For example, removing the row at -150 moves
    /// the row at -250 up to -150.
    /// </summary>
    public void RefreshPetItemsPos(GameObject posObj)
    {
        Vector3 pos = Vector3.zero;
        foreach (GameObject item in objBtnList)
        {
            pos = item.transform.localPosition;
            if (posObj.transform.localPosition.y > pos.y)
            {
                pos.y += 100;
                item.transform.localPosition = pos;
            }
        }
        posObj.SetActive(false);
        Vector3 addButtonPosition = addPetButtonObj.transform.localPosition;
        addButtonPosition.y += 100;
        addPetButtonObj.transform.localPosition = new Vector3(addButtonPosition.x,addButtonPosition.y,addButtonPosition.z);
    }
    /// <summary>
    /// Creates the button for one pet at the current spawn point and registers the pet with
    /// PlayerDataManager. If the pet is out (bit 2) it becomes the current pet, gets the equipped
    /// label and its preview is shown. A pet with bit 1 clear gets the new label instead.
    /// </summary>
    protected UIOptionButton AddPetItem(PetData petData, bool first = false)
    {
        if( systemTextManager == null ){
            systemTextManager = Singleton<LocalizeManager>.Instance.Get(LocalizeManager.LocalizeType.System) as SystemTextManager;
        }
        PetNameTextManager petTextManager = (PetNameTextManager)Singleton<LocalizeManager>.Instance.Get(LocalizeManager.LocalizeType.PetName);
        TextManagerDataSingle petDatManager = petTextManager.Get<TextManagerDataSingle>(petData.Id);

        string petName;

        // When no localized name exists, the numeric pet id is shown instead.
        if (petDatManager == null)
        {
            petName = petData.Id.ToString();
        }
        else
        {
            petName = petDatManager.GetText();
        }

        PlayerDataManager.GetPlayerDataManager().SetPetItem(petData);

        GameObject buttonObj = UnityEngine.Object.Instantiate(optionButton);
        UIOptionButton button = buttonObj.GetComponent<UIOptionButton>();

        buttonObj.name = petData.Id.ToString();
        buttonObj.transform.localPosition = position;
        // The next row spawns 100 lower. For example, with two pets the rows sit at -50 and -150,
        // and the spawn point ends at -250.
        position.y -= 100;
        buttonObj.transform.localScale = Vector3.one;
        buttonObj.SetActive(true);

        scrollListWindow.AddPetButton(buttonObj);
        buttonList[petData.Index] = button;
        if( Singleton<UIMainManager>.instance.guideIsPlaying() ){
            if( first ){
                Singleton<UIMainManager>.Instance.setGuideHighLightObj(buttonObj);
            }
        }
        objBtnList.Add(buttonObj);

        string idText = string.Empty;
        string idSubText = string.Empty;

        button.SetType(5);

        if ((petData.Flag & (2)) != 0)
        {
            PlayerDataManager playerdata = PlayerDataManager.GetPlayerDataManager();
            playerdata.CurrentPet = petData;
            idText = systemTextManager.Get("PetPanelEquipLabel");
            SetLastSelectPetItem(button, petName);
            // Loading an equipped pet disables all buttons until a row is tapped.
            SetPetButtonEnable(0);
            TargetableListManagerBase<PetMobManager>.Instance.DestroyPetPreview();
            Vector3 petVector3 = PetPosition;
            petVector3.x += 1;

            TargetableListManagerBase<PetMobManager>.Instance.ShowPetPreview(petData.Id, petData.Model, petVector3, PetQuaternion, PetParent, gameObject.transform);

        }
        else if ((petData.Flag & (1)) == 0)
        {
            idSubText = systemTextManager.Get("EquipPanelAvatarNewLabel");
        }

        button.Initialize(petName, idText, idSubText, petData.Index);

        return button;
    }

    /// <summary>
    /// Places the add button at the current spawn point without any x shift. It always returns
    /// null.
    /// </summary>
    protected UIOptionButton AddButtonForPet()
    {
        addPetButtonObj = UnityEngine.Object.Instantiate(addPetButton);

        addPetButtonObj.SetActive(true);
        addPetButtonObj.transform.localPosition = position;
        addPetButtonObj.transform.localScale = Vector3.one;

        scrollListWindow.AddButton(addPetButtonObj);
        return null;
    }

    /// <summary>
    /// Destroys any existing add button at once, waits briefly, then creates a new one at the spawn
    /// point moved 100 left. With the default x of 160 that puts it at 60.
    /// </summary>
    IEnumerator UpdateAddPetButtonObjPosition(float sec)
    {
        if( addPetButtonObj != null ){
            UnityEngine.Object.DestroyImmediate( addPetButtonObj, true );
            addPetButtonObj = null;
        }
        yield return new WaitForSeconds(0.01f);
        addPetButtonObj = UnityEngine.Object.Instantiate(addPetButton);
        addPetButtonObj.SetActive(true);
        Vector3 buttonPosition = position;
        buttonPosition.x -= 100;
        addPetButtonObj.transform.localPosition = buttonPosition;
        addPetButtonObj.transform.localScale = Vector3.one;
        scrollListWindow.AddButton(addPetButtonObj);
        yield return null;
    }

    public void OnClickPetButton(int id)
    {
        DebugLog.Log("sub id:" + id);
    }

    /// <summary>
    /// Saves the chat options and reloads the chat window settings when the screen is torn down;
    /// optionChat comes from Initialize.
    /// </summary>
    void OnDestroy()
    {
        optionChat.ChatOptionSave();
        Singleton<UIMainManager>.Instance.chatWindow.LoadSettingFromOption();
    }

    /// <summary>
    /// OpenPropertyPanel and ClosePropertyPanel only set the requested state; the next LateUpdate
    /// applies it.
    /// </summary>
    public void OpenPropertyPanel()
    {
        proState = PropertyPanelState.Open;
    }

    public void ClosePropertyPanel()
    {
        proState = PropertyPanelState.Close;
    }
}
