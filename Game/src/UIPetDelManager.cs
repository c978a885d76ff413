/*
 * Runs a pet recycle as a chain of popups and then reports the result. PetRecycle starts a
 * coroutine that locks the list with PopWindowOpen and asks for confirmation. It then shows the
 * reusable scroll checklist inside a second popup and stops with a notice when gold is at or above
 * a fixed cap. After a cancellable wait popup and a feature-limit check, it waits until OrbManager
 * reports the recycle connection flag and lists each reward through getRewardName, or shows an
 * error text. The UIEquipBasePanel overrides are inert: the queries return false and the rest do
 * nothing.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Toram.Common.Items;

public class UIPetDelManager : UIEquipBasePanel
{
    //メインマネージャー
    private UIEquipMainManager manager;
    //文字列管理
    private SystemTextManager systemTextManager;
    private ItemTextManager itemTextManager;
    private PlayerDataManager playerDataManager;
    private OrbEquipItemManager orbEquipItemManager;


    [SerializeField]
    private GameObject scrollWindowObject;
    //スクロールウィンドウ
    private UIScrollWindow scrollWindow;
    [SerializeField]
    private GameObject scrollCameraPanel;
    [SerializeField]
    private UILabel scrollLabel;
    [SerializeField]
    private GameObject scrollCameraList;

    [SerializeField]
    private UIImageButton setButton;

    [SerializeField]
    private UIImageButton releaseButton;

    [SerializeField]
    private UIImageButton storageButton;

    [SerializeField]
    private BoxCollider animationButton;
    // Use this for initialization
    void Start()
    {
        // Both text managers are fetched here and used by the recycle coroutine, so PetRecycle
        // must not run before Start.
        systemTextManager = (SystemTextManager)Singleton<LocalizeManager>.Instance.Get(LocalizeManager.LocalizeType.System);
        itemTextManager = (ItemTextManager)Singleton<LocalizeManager>.Instance.Get(LocalizeManager.LocalizeType.Item);

        if (scrollWindowObject != null)
        {
            // Kept hidden until the checklist step reparents it into a popup.
            scrollWindowObject.SetActive(false);
            scrollWindow = scrollWindowObject.GetComponent<UIScrollWindow>();
        }
        // The player data comes from the player object found here, not from Initialize, which
        // ignores its arguments.
        playerDataManager = PlayerDataManager.FindPlayer().GetComponent<PlayerDataManager>();
    }

    // Update is called once per frame
    void Update()
    {

    }


    /// <summary>
    /// Always returns false, so this panel never reports handling a cancel.
    /// </summary>
    public override bool Cancel()
    {
        return false;
    }

    public override void Close()
    {
    }

    public override bool Enter()
    {
        return false;
    }

    public override bool InputLock()
    {
        return false;
    }

    public override void Initialize(PlayerDataManager playerDataManager, UIEquipMainManager manager)
    {
    }

    public override void Open()
    {
    }

    public override void SelectedEquipType(ItemDBData.EquipType equipType)
    {
    }

    public override void SelectedItem(ItemData itemData)
    {
    }


    //PET回収開始 ==================================================================================
    public void PetRecycle(UIOptionButton selectPetItem)
    {
        // Returns at once. The dialog sequence runs over later frames as a coroutine owned by this
        // component.
        StartCoroutine(PopUpAvatarPetRecycle(selectPetItem));
    }

    //アバター回収用ポップアップ
    private IEnumerator PopUpAvatarPetRecycle(UIOptionButton selectPetItem)
    {
        // Opening locks the list camera and buttons. Every exit path after this calls
        // PopWindowClose, or the list would stay locked.
        popUpWindow = true;
        PopWindowOpen();

        //選択しているアイテム名の表示
        // The button's GameObject name must be the numeric item id. Otherwise int.Parse throws.
        int itemId = int.Parse(selectPetItem.transform.name);
        // A warning sound marks the start of a destructive action.
        Singleton<SoundManager>.Instance.PlaySE(SEId.Warring, SoundManager.SEType.System);
        ItemTextManagerData itemText = itemTextManager.Get<ItemTextManagerData>(itemId);
        UIPopBaseWindow popUp = UIPopBaseWindow.CreatePopUpWindow(transform.parent);

        List<string> closeMessage = new List<string>();
        // The format text receives the option name shown on the selected button.
        closeMessage.Add(string.Format(systemTextManager.Get("PetPanelDeleteWindowMessage"), selectPetItem.GetOptionName));

        // The button's own callback is empty. The choice is read through the PopWindow callback
        // below.
        popUp.Initialize(new PopUpMessageWindow(systemTextManager.Get("PetPanelDeleteWindowLabel"),
        closeMessage.ToArray(),
        1f,
        mes => { },
        systemTextManager.Get("ItemPanelDelete")));

        // The result is reset to 0 before each wait so a stale 2 from an earlier popup is never
        // read.
        int message = 0;
        // In each check below, a result of 2 means the user backed out.
        yield return StartCoroutine(PopWindow(popUp, true, mes => message = mes));



        //選択された場合は何もせずに終了する
        if (message == 2)
        {
            Singleton<SoundManager>.Instance.PlaySE(SEId.BackPage, SoundManager.SEType.System);
            PopWindowClose();
            yield break;
        }

        Singleton<SoundManager>.Instance.PlaySE(SEId.Enter, SoundManager.SEType.System);
        // This title is reused for every popup that follows.
        string popMessage = systemTextManager.Get("EquipPanelPopUpAvatarRecycleLabel");





        popUp = UIPopBaseWindow.CreatePopUpWindow(transform.parent);
        // This popup has a single OK button, and its message data is pinned to the top pivot with
        // scale 1.
        popUp.Initialize(new PopUpMessageWindow(popMessage, systemTextManager.Get("PopUpWindowOK"),
            new PopUpMessageWindow.MessageData[] { new PopUpMessageWindow.MessageData(Vector2.zero, 1f, systemTextManager.Get("EquipPanelAvatarRecycleItemCheckText"), UIWidget.Pivot.Top) }));


        // The scroll content is reparented into the popup for display. It is moved back and hidden
        // after the popup closes so it outlives the popup's destruction.
        scrollWindowObject.transform.parent = popUp.MessageParent;
        scrollWindowObject.transform.localScale = Vector3.one;
        scrollWindowObject.transform.localPosition = Vector3.zero;
        scrollWindowObject.SetActive(true);

        scrollCameraPanel.SetActive(true);
        // The scroll camera is reset to the origin, so the checklist opens scrolled to the top.
        scrollWindow.ScrollCamera.transform.localPosition = Vector3.zero;
        // The scroll height matches the label height so the whole checklist can be scrolled.
        scrollWindow.ScrollArea(Vector3.zero, new Vector2(0, scrollLabel.height));

        message = 0;
        yield return StartCoroutine(PopWindow(popUp, false, mes => message = mes));

        // The content goes back under this panel's parent before the popup is destroyed, so it is
        // not destroyed with the popup.
        scrollWindowObject.transform.parent = this.transform.parent;
        scrollWindowObject.SetActive(false);
        scrollCameraPanel.SetActive(false);

        // The delay lets the popup finish its close before the object is destroyed.
        GameObject.Destroy(popUp.gameObject, 0.1f);



        if (message == 2)
        {
            Singleton<SoundManager>.Instance.PlaySE(SEId.BackPage, SoundManager.SEType.System);
            PopWindowClose();
            yield break;
        }

        //ゴールドの所持数がオーバーの場合ポップアップを表示する
        if (playerDataManager.PlayerStatus.GameStatus.Gold >= 2099990001)
        {
            Singleton<SoundManager>.Instance.PlaySE(SEId.Warring, SoundManager.SEType.System);
            popUp = UIPopBaseWindow.CreatePopUpWindow(transform.parent);
            popUp.Initialize(new PopUpMessageWindow(popMessage, systemTextManager.Get("EquipPanelRecycleGoldOverMessage"), 1f));
            message = 0;
            yield return StartCoroutine(PopWindow(popUp, true, mes => message = mes));
            if (message == 2)
            {
                Singleton<SoundManager>.Instance.PlaySE(SEId.BackPage, SoundManager.SEType.System);
            }
            // The flow ends whether the user confirms or backs out of the gold notice. Only the
            // sound differs.
            PopWindowClose();
            yield break;
        }

        //リサイクルしますか？
        Singleton<SoundManager>.Instance.PlaySE(SEId.Enter, SoundManager.SEType.System);
        message = 0;
        popUp = UIPopBaseWindow.CreatePopUpWindow(transform.parent);
        // Waiting popup with a 4-second value. A result of 2 means it was cancelled, and a
        // cancellation notice is shown.
        popUp.Initialize(new PopUpLoadingWaitWindow(popMessage, systemTextManager.Get("EquipPanelAvatarRecycleWaitText"), 4f));
        // Unlike PopWindow, WaitPopWindow takes no bool argument.
        yield return StartCoroutine(WaitPopWindow(popUp, mes => message = mes));

        if (message == 2)
        {
            Singleton<SoundManager>.Instance.PlaySE(SEId.BackPage, SoundManager.SEType.System);
            popUp = UIPopBaseWindow.CreatePopUpWindow(transform.parent);
            popUp.Initialize(new PopUpMessageWindow(popMessage, systemTextManager.Get("EquipPanelAvatarRecycleCancel"), 1f));
            // A null callback means the choice on this notice is not read.
            yield return StartCoroutine(PopWindow(popUp, true, null));

            Singleton<SoundManager>.Instance.PlaySE(SEId.Enter, SoundManager.SEType.System);
            PopWindowClose();
            yield break;
        }

        // When the feature is limited, the limit message is shown and the flow ends here.
        if (Singleton<FunctionLimitManager>.Instance.IsLimited(Toram.Common.Systems.GameSystemFlag.Metia))
        {
            Singleton<SoundManager>.Instance.PlaySE(SEId.Error, SoundManager.SEType.System);
            Singleton<FunctionLimitManager>.Instance.ShowLimitedFunctionMessage();
            PopWindowClose();
            yield break;
        }

        Singleton<SoundManager>.Instance.PlaySE(SEId.Enter, SoundManager.SEType.System);
        // Blocks until the recycle connection flag reports completion.
        yield return StartCoroutine(ConnectWait(() => Singleton<OrbManager>.Instance.CheckConnectFlag(OrbManager.ConnectFlag.Recycle), null));

        string returnMessage = string.Empty;
        // Rewards are looked up by the option id, not by the item id parsed from the button name.
        RewardData[] rewards = Singleton<UIPetListManager>.Instance.GetRewardData(selectPetItem.GetOptionId);

        // A nonzero error code or missing reward data gives the error text. Any reward array, even
        // an empty one, goes to the success branch.
        if (Singleton<OrbManager>.Instance.ConnectErrCheck(OrbManager.ConnectFlag.Recycle) != 0 || rewards == null)
        {
            returnMessage = systemTextManager.Get("EquipPanelAvatarRecycleErr");
        }
        else
        {
            string rewardStr = string.Empty;
            // Each reward string is appended directly with no separator. Two rewards give name1 +
            // name2 in one string.
            for (int i = 0; i < rewards.Length; i++)
            {
                rewardStr += getRewardName((RewardType)rewards[i].Type, rewards[i].Value, rewards[i].Num);
            }
            // The format receives the item name as argument 0 and the reward text as argument 1.
            returnMessage = string.Format(systemTextManager.Get("EquipPanelAvatarRecycleSuccess"), itemText.GetName(), rewardStr);
        }

        popUp = UIPopBaseWindow.CreatePopUpWindow(transform.parent);
        popUp.Initialize(new PopUpMessageWindow(popMessage, returnMessage, 1f));
        yield return StartCoroutine(PopWindow(popUp, true, null));

        Singleton<SoundManager>.Instance.PlaySE(SEId.Enter, SoundManager.SEType.System);
        PopWindowClose();
    }

    /// <summary>
    /// Builds one result line of name, spaces and amount. Unknown types give an empty string. Item
    /// rewards with no text entry fall back to a fixed label.
    /// </summary>
    private string getRewardName(RewardType type, int rewardValue, int num)
    {
        string name = string.Empty;
        // Both point types look the reward value up as an item id and take the amount from num.
        if (type == RewardType.TypeMovePoint || type == RewardType.TypePoint)
        {
            ItemTextManagerData itemData = itemTextManager.Get<ItemTextManagerData>(rewardValue);
            if (itemData != null)
            {
                name = itemData.GetName();
            }
            else
            {
                // This fixed label is used when the item id has no text entry.
                name = "課金アイテム";
            }
            name += "   ";
            name += systemTextManager.Get<TextManagerDataSingle>("Nums").GetTextFormat(num);
        }
        else if (type == RewardType.TypeSPN)
        {
            // For Spina the amount is rewardValue, not num. For example, a value of 1500 gives the
            // Spina text, three spaces, then IntToSpinaString(1500).
            name = systemTextManager.Get("Spina");
            name += "   ";
            name += ShopUtil.IntToSpinaString(rewardValue);
        }
        else if (type == RewardType.TypeEXP)
        {
            // Experience also takes its amount from rewardValue, written with comma grouping.
            name = systemTextManager.Get("Exp");
            name += "   ";
            name += ShopUtil.IntToCommaString(rewardValue);
        }
        else if (type == RewardType.TypeMetia)
        {
            // Metia uses rewardValue as the material id and num as the point count with the "pt"
            // unit.
            name = ShopUtil.GetLocalizedMaterialName(rewardValue, systemTextManager);
            name += "   ";
            name += ShopUtil.IntToCommaStringWithUnit(num, "pt");
        }
        return name;
    }

    // ポップアップ開いた時
    public void PopWindowOpen()
    {
        // Depth 4 puts the list camera behind the popup. Disabling its UICamera stops clicks
        // reaching the list under the popup.
        scrollCameraList.GetComponent<Camera>().depth = 4;
        scrollCameraList.GetComponent<UICamera>().enabled = false;
        // Disabling the three image buttons keeps set, release and storage from firing while a
        // popup is open.
        setButton.isEnabled = false;
        releaseButton.isEnabled = false;
        storageButton.isEnabled = false;
        // Disabling the collider, not the GameObject, keeps the animation button visible but
        // unhittable.
        animationButton.enabled = false;
    }

    // ポップアップ閉じた時
    public void PopWindowClose()
    {
        // Restores depth 6 and input, undoing PopWindowOpen.
        scrollCameraList.GetComponent<Camera>().depth = 6;
        scrollCameraList.GetComponent<UICamera>().enabled = true;
        // These buttons are always re-enabled here, whatever state they had before PopWindowOpen.
        setButton.isEnabled = true;
        releaseButton.isEnabled = true;
        storageButton.isEnabled = true;
        animationButton.enabled = true;
    }
}
