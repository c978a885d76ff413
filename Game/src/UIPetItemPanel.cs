/*
 * Shows the player's character model wearing its current equipment and runs the confirmation
 * sequence for recycling a pet. Initialize, called by the main manager, builds the model, loads
 * wait, clear and ready clips for each weapon category, and pushes each equip slot to both the
 * model and the manager's labels. Update then counts animationTime down and calls AnimationCheck
 * to choose the next clip. PetRecycle chains several popups through the base class waits, sends
 * the removal, waits for the list manager's answer and shows the rewards. PopWindowOpen, and then
 * PopWindowClose or RecycleEnd, lock and restore the list camera and buttons around that sequence.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Toram.Common;
using Toram.Common.Items;

public class UIPetItemPanel : UIPetBasePanel
{
	//投影先
	[SerializeField]
	private GameObject playerViewAnchorObject;
    /// <summary>
    /// Taken from playerViewAnchorObject in Initialize. Open and Close tween it in and out, so
    /// Initialize must run before either.
    /// </summary>
    private UIIruna2Anchor playerViewAnchor;
	
	//プレイヤー表示
	private UIPetMainManager manager;
    //プレイヤーのデータ管理
    private PlayerDataManager playerDataManager;

    //===ペットリサイクル用===
    //リスト本文
    [SerializeField]
    private UILabel scrollLabel;
    //スクロールウィンドウ
    [SerializeField]
    private GameObject scrollWindowObject;
    /// <summary>
    /// Cached in Start only when scrollWindowObject is assigned. The recycle flow reparents that
    /// object into a popup and later moves it back.
    /// </summary>
    private UIScrollWindow scrollWindow;
    //スクロールカメラ用パネル
    [SerializeField]
    private GameObject scrollCameraPanel;
    //スクロールカメラ
    [SerializeField]
    private GameObject scrollCameraList;

    //装備している装備
    private ItemDBData.EquipType selectedEquipType;

	#region 装備表示用モデル
	
	//モデルマネージャー
    private UICharacterModelBaseManager modelManager;
	//テキストマネージャー
    private SystemTextManager systemTextManager;
    private ItemTextManager itemTextManager;
    private PetNameTextManager petNameTextManager;

    //モーション
    private bool loopMotion;
    /// <summary>
    /// Read from the player's properties. Its string form names the base clip, and
    /// OnAnimationChange also uses its value directly as the wait motion id.
    /// </summary>
    private byte sex;
    /// <summary>
    /// Flips between 0 and 1 on each OnAnimationChange call, choosing which pair of motions gets
    /// queued.
    /// </summary>
    private int animationId;
    /// <summary>
    /// Seconds until Update calls AnimationCheck again: the length of a one-shot clip, or 60 while
    /// a wait motion plays.
    /// </summary>
    private float animationTime;
    /// <summary>
    /// A value of -1 means nothing is queued. AnimationCheck consumes the clear motion before the
    /// ready motion and resets whichever it uses back to -1.
    /// </summary>
    private int readyMotion = -1;
    private int waitMotion = -1;
    private int clearMotion = -1;

    /// <summary>
    /// Captured once in Initialize and not refreshed afterwards, so later equipment changes do not
    /// alter the motions chosen.
    /// </summary>
    private ItemDBData.ItemType weaponType;
    private ItemDBData.ItemType subWeaponType;

    //ポップアップ前のボタン状態
    private byte lastFlag;
    /// <summary>
    /// Together with lastFlag, the list manager's button state saved before a popup, which
    /// PopWindowClose hands back to SetPetButtonEnable.
    /// </summary>
    private byte lastHome;

    /// <summary>
    /// Entry 0 is the base clip named after sex, followed by three clips per weapon category.
    /// AnimationCheck finds clips here by name.
    /// </summary>
    private List<AnimationClip> animationClipList = new List<AnimationClip>();
	#endregion

    # region ボタン

    [SerializeField]
    private UIImageButton setButton;
    [SerializeField]
    private UIImageButton releaseButton;
    [SerializeField]
    private UIImageButton storageButton;
    [SerializeField]
    private BoxCollider animationButton;

    #endregion
    #region 初期化
    
	/// <summary>
	/// Loads the text managers, hides the scroll window until the recycle flow needs it, and finds
	/// the player data. Initialize also assigns playerDataManager from its argument.
	/// </summary>
	void Start()
	{
        systemTextManager = Singleton<LocalizeManager>.Instance.Get(LocalizeManager.LocalizeType.System) as SystemTextManager;
        itemTextManager = Singleton<LocalizeManager>.Instance.Get(LocalizeManager.LocalizeType.Item) as ItemTextManager;
        petNameTextManager = Singleton<LocalizeManager>.Instance.Get(LocalizeManager.LocalizeType.PetName) as PetNameTextManager;

        if (scrollWindowObject != null)
        {
            scrollWindowObject.SetActive(false);
            scrollWindow = scrollWindowObject.GetComponent<UIScrollWindow>();
        }

        playerDataManager = PlayerDataManager.FindPlayer().GetComponent<PlayerDataManager>();
    }

    /// <summary>
    /// Needs the manager to be ready, because UpdateModel calls back into
    /// manager.SetEquipItemLabel.
    /// </summary>
    public override void Initialize(PlayerDataManager playerDataManager, UIPetMainManager manager)
	{
		this.manager = manager;
        this.playerDataManager = playerDataManager;
        playerViewAnchor = playerViewAnchorObject.GetComponent<UIIruna2Anchor>();
        selectedEquipType = ItemDBData.EquipType.None;
        modelManager = GetComponent<UICharacterModelBaseManager>();
        modelManager.Initialize(playerDataManager.PlayerProperties);
        // Indexed by the player's Height, so Height must be 0, 1 or 2. For example, Height 2 gives
        // a scale of 360 × 1.10 = 396 on each axis.
        float[] heightScale = new float[]
        {
            0.95f,
            1.00f,
            1.10f,
        };
        modelManager.ModelParent.localScale = Vector3.one * 360f * heightScale[playerDataManager.PlayerProperties.Height];
        UpdateModel();
        // Clip name prefixes per weapon category. The loop below starts at 1, because the base
        // clip named after sex takes the place of entry 0.
        var animationIds = new int[]
        {
            0, // ""
            2, // One
            3, // Two
            4, // Bow
            5, // Bowgun
            6, // Rod
            7, // Magic
            8, // Nucke
            9, // Other
            10, // Dual
        };

        //アニメーションクリップの取得
        var animationManager = playerDataManager.GetComponent<PlayerAnimation>();
        sex = playerDataManager.PlayerProperties.Sex;
        animationClipList.Add(animationManager.GetClip(sex.ToString()));
        // Builds clip names as prefix × 100 plus a suffix. For example, Bow prefix 4 gives "400"
        // for wait, "402" for clear and "403" for ready. These are the same numbers that
        // GetWeaponId and OnAnimationChange produce.
        for (int i = 1; i < animationIds.Length; i++)
        {
            int[] ids = new int[]
            {
                0, 2, 3, // Wait, Clear, Ready
            };
            for (int j = 0; j < 3; j++)
            {
                var motion = animationIds[i] * 100 + ids[j];
                animationClipList.Add(animationManager.GetClip(motion.ToString()));
            }
        }
        //装備アニメーション
        modelManager.AddAnimationClip(animationClipList.ToArray());

        //装備
        var weapon = playerDataManager.PlayerStatus.GetEquip(ItemDBData.EquipType.Weapon);
        // An empty weapon slot becomes item type 0. The sub weapon is resolved the same way below.
        weaponType = (ItemDBData.ItemType)(weapon == null ? 0 : weapon.Type);
        var subWeapon = playerDataManager.PlayerStatus.GetEquip(ItemDBData.EquipType.SubWeapon);
        subWeaponType = (ItemDBData.ItemType)(subWeapon == null ? 0 : subWeapon.Type);
        modelManager.PlayAnimation(sex);
        // Starts the motion cycle right away instead of waiting for the timer to run out.
        AnimationCheck();
		
    }
    
    public override void Open()
    {
        selectedEquipType = ItemDBData.EquipType.None;
        playerViewAnchor.TweenPosition(Vector3.zero, 0.1f);
    }

    public override void Close()
    {
        selectedEquipType = ItemDBData.EquipType.None;
        playerViewAnchor.TweenPosition(Vector3.left * 800f, 0.1f);
    }

    /// <summary>
    /// A panel with a popup open handles the back press by clearing popUpWindow, which makes the
    /// running popup wait finish with result 2. Otherwise it handles the press only if there was a
    /// selection to clear. Returning false lets the manager leave the screen.
    /// </summary>
    public override bool Cancel()
    {
        if (popUpWindow)
        {
            popUpWindow = false;
            return true;
        }
        else if (!Clear())
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Never handles the enter press.
    /// </summary>
    public override bool Enter()
    {
        return false;
    }
    #endregion


    private void Update()
    {


        //アニメーション
        animationTime -= Time.deltaTime;
        // When the timer expires, AnimationCheck picks the next motion and sets a new timer.
        if (animationTime < 0)
        {
            AnimationCheck();
        }
    }

    private void LateUpdate()
    {
        // Runs in the late phase, after every Update in the frame, and lowers the model parent by
        // 600 units.
        modelManager.ModelParent.localPosition += Vector3.down * 600f;
    }

    #region リストボタン処理・アップデート


    /// <summary>
    /// Returns false when nothing is selected, so Cancel passes the press on to the manager.
    /// </summary>
    private bool Clear()
    {
        if (selectedEquipType == ItemDBData.EquipType.None)
        {
            return false;
        }
        selectedEquipType = ItemDBData.EquipType.None;
        return true;
    }
    #endregion

    #region モデル
    private void UpdateModel()
    {
        // Casts the values 1 to 10 to EquipType and walks those slots. Each slot's item, or null,
        // goes both to the manager's label and to the model.
        for (int i = 1; i < 11; i++)
        {
            ItemDBData.EquipType equipType = (ItemDBData.EquipType)i;

            ItemData equipItem = playerDataManager.ItemManager.GetEquipData(equipType);

            manager.SetEquipItemLabel(equipType, equipItem);

            SetEquipItemModel(equipType, equipItem);
        }
    }

    private void SetEquipItemModel(ItemDBData.EquipType equipType, ItemData equipItem)
    {
        // An empty slot gets model 0 and all colours 0. EquipTypes not listed in the switch are
        // ignored.
        int equipID = equipItem != null ? equipItem.Model : 0;
        byte color1 = equipItem != null ? equipItem.Color1 : (byte)0;
        byte color2 = equipItem != null ? equipItem.Color2 : (byte)0;
        byte color3 = equipItem != null ? equipItem.Color3 : (byte)0;

        switch (equipType)
        {
            case ItemDBData.EquipType.Weapon:
                modelManager.ChangeWeaponModel(equipID, color1, color2, color3);
                break;
            case ItemDBData.EquipType.SubWeapon:
                modelManager.ChangeSubWeaponModel(equipID, color1, color2, color3);
                break;
            case ItemDBData.EquipType.Option:
                modelManager.ChangeOptionModel(equipID, color1, color2, color3);
                break;
            case ItemDBData.EquipType.Decoration:
                modelManager.ChangeDecoModel(equipID, color1, color2, color3);
                break;
            case ItemDBData.EquipType.AvatarTop:
                modelManager.ChangeAvatarTopModel(equipID, color1, color2, color3);
                break;
            case ItemDBData.EquipType.AvatarBottom:
                modelManager.ChangeAvatarBottomModel(equipID, color1, color2, color3);
                break;
            case ItemDBData.EquipType.AvatarOption:
                modelManager.ChangeAvatarOptionModel(equipID, color1, color2, color3);
                break;
            case ItemDBData.EquipType.AvatarDecoration:
                modelManager.ChangeAvatarDecModel(equipID, color1, color2, color3);
                break;
            case ItemDBData.EquipType.Body:
                if (equipItem == null)
                {
                    // An empty body slot uses model 1 with ability 0 instead of model 0.
                    modelManager.ChangeBodyModel(1, 0, color1, color2, color3);
                }
                else
                {
                    modelManager.ChangeBodyModel(equipID, equipItem.Ability, color1, color2, color3);
                }
                break;
        }
    }

    #endregion

    #region アニメーション
    private void OnAnimationChange()
    {
        // For example, with a one-hand sword, the first call sets animationId to 1, waitMotion to
        // 200 and clearMotion to 202. The next call sets animationId back to 0, waitMotion to sex
        // and readyMotion to 203.
        animationId = (animationId + 1) % 2;
        if (animationId == 0)
        {
            waitMotion = sex;
            readyMotion = GetWeaponId(weaponType, subWeaponType) + 3;
        }
        else
        {
            waitMotion = GetWeaponId(weaponType, subWeaponType);
            clearMotion = GetWeaponId(weaponType, subWeaponType) + 2;
        }
        // Zero makes the next Update run AnimationCheck immediately.
        animationTime = 0;
    }

    int GetWeaponId(ItemDBData.ItemType itemType, ItemDBData.ItemType subItemType)
    {
        // A one-hand sword with another one-hand sword in the sub slot counts as dual wield and
        // gives 1000.
        if (itemType == ItemDBData.ItemType.OneHandSword && subItemType == ItemDBData.ItemType.OneHandSword)
        {
            return 1000;
        }

        int id;
        var idTable = new Dictionary<ItemDBData.ItemType, int>()
		{
			{ ItemDBData.ItemType.OneHandSword, 2 },
			{ ItemDBData.ItemType.TwoHandSword, 3 },
			{ ItemDBData.ItemType.Bow, 4 },
			{ ItemDBData.ItemType.Bowgun, 5 },
			{ ItemDBData.ItemType.Rod, 6 },
			{ ItemDBData.ItemType.Magictool, 7 },
			{ ItemDBData.ItemType.Knuckle, 8 },
		};
        // Any type not in the table, including an empty slot, falls back to 9, giving 900. A bow
        // gives 4 × 100 = 400.
        if (!idTable.TryGetValue(itemType, out id))
        {
            id = 9;
        }
        return id * 100;
    }

    bool AnimationCheck()
    {
        var motion = string.Empty;
        // The clear motion takes precedence over the ready motion. If neither is queued, motion
        // stays empty and normally matches no clip.
        if (clearMotion != -1)
        {
            motion = clearMotion.ToString();
            clearMotion = -1;
        }
        else if (readyMotion != -1)
        {
            motion = readyMotion.ToString();
            readyMotion = -1;
        }

        var clip = animationClipList.Find(x => x.name == motion);
        if (clip != null)
        {
            // A one-shot clip runs for its own length, and the next check then falls back to the
            // wait motion.
            animationTime = clip.length;
            modelManager.PlayAnimation(motion);
            loopMotion = true;
            return true;
        }

        motion = waitMotion.ToString();
        // loopMotion is true only when the previous call started a one-shot clip. In that case the
        // wait motion starts with PlayAnimation; otherwise it goes through PlayAnimationQueued
        // with 0.3f.
        if (loopMotion)
        {
            modelManager.PlayAnimation(motion);
        }
        else
        {
            modelManager.PlayAnimationQueued(motion, 0.3f);
        }
        loopMotion = false;
        animationTime = 60;
        return false;
    }
    #endregion

    #region ペット用

    /// <summary>
    /// ペットのリサイクル決定
    /// </summary>
    /// <param name="selectPetItem"></param>
    public void PetRecycle(UIOptionButton selectPetItem)
    {
        // The whole recycle sequence runs as a coroutine so that each popup can be awaited across
        // frames.
        StartCoroutine(PopUpAvatarPetRecycle(selectPetItem));
    }

    /// <summary>
    /// ペットのリサイクル処理
    /// </summary>
    /// <param name="selectPetItem"></param>
    /// <returns></returns>
    IEnumerator PopUpAvatarPetRecycle(UIOptionButton selectPetItem)
    {
        //優先操作権利
        lastFlag = Singleton<UIPetListManager>.Instance.lastFlag;
        // The list manager's button state is saved first, because PopWindowOpen overwrites it with
        // 0, 0.
        lastHome = Singleton<UIPetListManager>.Instance.lastHome;
        // Set before any popup opens, so a Cancel during the sequence clears it and the current
        // wait returns 2.
        popUpWindow = true;
        PopWindowOpen();
        // The pet id comes from the GameObject's name; int.Parse throws if that name is not
        // numeric.
        int petId = int.Parse(selectPetItem.transform.name);

        Singleton<SoundManager>.Instance.PlaySE(SEId.Warring, SoundManager.SEType.System);
        TextManagerDataSingle petNameText = petNameTextManager.Get<TextManagerDataSingle>(petId);
        var Window = UIPopBaseWindow.CreatePopUpWindow(transform.parent);
        List<string> textList = new List<string>();
        textList.Add(String.Format(systemTextManager.Get("PetPanelDeleteWindowMessage"), selectPetItem.GetOptionName));
        Window.Initialize(new PopUpMessageWindow(systemTextManager.Get("PetPanelDeleteWindowLabel"), textList.ToArray(), 1.0f, mes => { }, systemTextManager.Get("PetPanelPopUpPetRecycleButton")));

        int message = 0;
        // Destroy is true, so the window is removed when the wait ends. Result 2 means the player
        // backed out, either in the window or through Cancel.
        yield return StartCoroutine(PopWindow(Window, true, mes => message = mes));
        // 確認中にキャンセルが入ったら
        if (message == 2)
        {
            Singleton<SoundManager>.Instance.PlaySE(SEId.BackPage, SoundManager.SEType.System);
            PopWindowClose();
            yield break;
        }
        // 決定時のみ
        Singleton<SoundManager>.Instance.PlaySE(SEId.Enter, SoundManager.SEType.System);

        //持ち物を減らしますかのウィンドウオープン
        var popMessage = systemTextManager.Get("EquipPanelPopUpAvatarRecycleLabel");
        Window = UIPopBaseWindow.CreatePopUpWindow(transform.parent);
        Window.Initialize(new PopUpMessageWindow(popMessage, systemTextManager.Get("PopUpWindowOK"), new PopUpMessageWindow.MessageData[]{
            new PopUpMessageWindow.MessageData(Vector2.zero, 1f, systemTextManager.Get("EquipPanelAvatarRecycleItemCheckText"), UIWidget.Pivot.Top)}));
        // The scroll list is moved into the popup's message area and reset to unit scale at its
        // origin before the popup shows.
        scrollWindowObject.transform.parent = Window.MessageParent;
        scrollWindowObject.transform.localScale = Vector3.one;
        scrollWindowObject.transform.localPosition = Vector3.zero;
        scrollWindowObject.SetActive(true);
        scrollCameraPanel.SetActive(true);
        scrollWindow.ScrollCamera.transform.localPosition = Vector3.zero;
        // The scroll extent is the label's height times its y scale. For example, a label 300 high
        // with scale 0.5 gives 150.
        scrollWindow.ScrollArea(Vector3.zero, new Vector2(0f, scrollLabel.height * scrollLabel.transform.localScale.y));
        message = 0;

        // Destroy is false here, so the scroll list can be moved back out before the window object
        // goes away. Destroying the window with the list still under it would also destroy the
        // list.
        yield return StartCoroutine(PopWindow(Window, false, mes => message = mes));

        scrollWindowObject.transform.parent = transform.parent;
        scrollWindowObject.SetActive(false);
        scrollCameraPanel.SetActive(false);

        Destroy(Window.gameObject, 0.1f);

        if (message == 2)
        {
            Singleton<SoundManager>.Instance.PlaySE(SEId.BackPage, SoundManager.SEType.System);
            PopWindowClose();
            yield break;
        }

        //21億ゴールド以上の場合はリサイクル出来ないようにしておく
        if (playerDataManager.PlayerStatus.GameStatus.Gold >= 2100000000)
        {
            // Whatever the player chooses on this notice, the sequence ends. Result 2 only changes
            // which sound plays.
            Singleton<SoundManager>.Instance.PlaySE(SEId.Warring, SoundManager.SEType.System);
            Window = UIPopBaseWindow.CreatePopUpWindow(transform.parent);
            Window.Initialize(new PopUpMessageWindow(popMessage, systemTextManager.Get("EquipPanelRecycleGoldOverMessage"), 1.0f));

            message = 0;
            yield return StartCoroutine(PopWindow(Window, true, mes => message = mes));

            if (message == 2)
            {
                Singleton<SoundManager>.Instance.PlaySE(SEId.BackPage, SoundManager.SEType.System);
            }
            PopWindowClose();
            yield break;
        }

        //本当にリサイクルしますかのウィンドウ表示
        message = 0;
        var waitWindow = UIPopBaseWindow.CreatePopUpWindow(transform.parent);
        // WaitPopWindow returns 1 only when the window reports 2. Every other outcome, including a
        // Cancel, returns 2 and takes the cancel branch below.
        waitWindow.Initialize(new PopUpLoadingWaitWindow(popMessage, systemTextManager.Get("EquipPanelAvatarRecycleWaitText"), 4f));
        yield return StartCoroutine(WaitPopWindow(waitWindow, mes => message = mes));

        if (message == 2)
        {
            Singleton<SoundManager>.Instance.PlaySE(SEId.BackPage, SoundManager.SEType.System);
            
            //本当にリサイクルしますか、キャンセル
            Window = UIPopBaseWindow.CreatePopUpWindow(transform.parent);
            Window.Initialize(new PopUpMessageWindow(popMessage, systemTextManager.Get("EquipPanelAvatarRecycleCancel"), 1.0f));
            yield return StartCoroutine(PopWindow(Window, true, null));

            Singleton<SoundManager>.Instance.PlaySE(SEId.Enter, SoundManager.SEType.System);
            PopWindowClose();
            // After a cancel the property panel is reopened, unlike a completed recycle, which
            // closes it through RecycleEnd.
            Singleton<UIPetListManager>.Instance.OpenPropertyPanel();
            PopWindowClose();
            yield break;
        }

        // Checked only after every confirmation, so the limit message replaces the send step.
        if (Singleton<FunctionLimitManager>.Instance.IsLimited(Toram.Common.Systems.GameSystemFlag.PetRecycle))
        {
            Singleton<SoundManager>.Instance.PlaySE(SEId.Error, SoundManager.SEType.System);
            Singleton<FunctionLimitManager>.Instance.ShowLimitedFunctionMessage();
            PopWindowClose();
            yield break;
        }

        //送信（リサイクル）
        Singleton<GameManager>.Instance.PetRemove((byte)selectPetItem.GetOptionId);
        // Any reward data the list manager already holds is cleared before the wait starts.
        Singleton<UIPetListManager>.Instance.ClearRewardData();

        //リサイクル完了したか
        Singleton<SoundManager>.Instance.PlaySE(SEId.Enter, SoundManager.SEType.System);
        // ConnectWait keeps polling while CheckPetRecycle returns true, showing a loading bar if
        // this takes more than one second. No result action is needed, because the rewards are
        // read right after.
        yield return StartCoroutine(ConnectWait(() => Singleton<UIPetListManager>.Instance.CheckPetRecycle(), null));

        var resultMessage = string.Empty;

        //リサイクルウィンドウ表示
        var rewards = Singleton<UIPetListManager>.Instance.GetRewardData(selectPetItem.GetOptionId);
        // Either a failure flag or missing rewards for this option id gives the error text, not
        // the reward list.
        if (Singleton<UIPetListManager>.Instance.RecycleFailure || (rewards == null))
        {
            resultMessage = systemTextManager.Get("EquipPanelAvatarRecycleErr");
        }
        else
        {
            //報酬の内容を生成して、画面に表示する
            var rewardStr = string.Empty;
            // Each reward's text is appended with no separator between entries. Unknown reward
            // types add an empty string.
            for (int rewardCount = 0; rewardCount < rewards.Length; rewardCount++)
            {
                rewardStr += getRewardName((RewardType)rewards[rewardCount].Type, rewards[rewardCount].Value, rewards[rewardCount].Num);
            }

            resultMessage = string.Format(systemTextManager.Get("EquipPanelAvatarRecycleSuccess"), petNameText.GetText(), rewardStr);
        }

        Window = UIPopBaseWindow.CreatePopUpWindow(transform.parent);
        Window.Initialize(new PopUpMessageWindow(popMessage, resultMessage, 1.0f));
        yield return StartCoroutine(PopWindow(Window, true, null));

        Singleton<SoundManager>.Instance.PlaySE(SEId.Enter, SoundManager.SEType.System);

        // RecycleEnd closes the property panel and leaves the list buttons at 0, 0, rather than
        // restoring lastFlag and lastHome.
        RecycleEnd();
    }

    /// <summary>
    /// 報酬テキスト生成
    /// </summary>
    /// <param name="type"></param>
    /// <param name="rewardValue"></param>
    /// <param name="num"></param>
    /// <returns></returns>
    private string getRewardName(RewardType type, int rewardValue, int num)
    {
        var returnStr = string.Empty;
        // Item rewards show a name and a quantity from num. An item with no text entry falls back
        // to a fixed literal name.
        if ((type == RewardType.ITEM) || (type == RewardType.EQUIP_ITEM))
        {
            var itemText = itemTextManager.Get<ItemTextManagerData>(rewardValue);
            if (itemText != null)
            {
                returnStr = itemText.GetName();
            }
            else
            {
                returnStr = "課金アイテム";
            }
            returnStr += "   ";
            returnStr += systemTextManager.Get<TextManagerDataSingle>("Nums").GetTextFormat(num);
        }
        else if (type == RewardType.MONEY)
        {
            returnStr = systemTextManager.Get("Spina");
            returnStr += "   ";
            returnStr += ShopUtil.IntToSpinaString(rewardValue);
        }
        else if (type == RewardType.EXP)
        {
            returnStr = systemTextManager.Get("Exp");
            returnStr += "   ";
            returnStr += ShopUtil.IntToCommaString(rewardValue);
        }
        else if (type == RewardType.MATERIAL)
        {
            // Materials take their name from rewardValue and show num with a "pt" unit.
            returnStr = ShopUtil.GetLocalizedMaterialName(rewardValue, systemTextManager);
            returnStr += "   ";
            returnStr += ShopUtil.IntToCommaStringWithUnit(num, "pt");
        }

        return returnStr;
    }

    /// <summary>
    /// 任意のウィンドウを開くときの処理
    /// </summary>
    public void PopWindowOpen()
    {
        //縮尺
        scrollCameraList.GetComponent<Camera>().depth = 4;
        //リスト操作権無効
        scrollCameraList.GetComponent<UICamera>().enabled = false;
        // Sets the list manager's button state to 0, 0 while the popup owns input. The previous
        // state was saved in lastFlag and lastHome.
        Singleton<UIPetListManager>.Instance.SetPetButtonEnable(0, 0);
        animationButton.enabled = false;
    }
    /// <summary>
    /// 任意のウィンドウを閉じるときの処理
    /// </summary>
    public void PopWindowClose()
    {
        // Clearing the flag here means a later Cancel no longer treats a popup as open.
        popUpWindow = false;
        //プロパティに視点を戻す
        Singleton<UIPetListManager>.Instance.OpenPropertyPanel();
        //縮尺に対して
        scrollCameraList.GetComponent<Camera>().depth = 6;
        //優先操作権を戻す
        scrollCameraList.GetComponent<UICamera>().enabled = true;
        // Restores the button state saved before the popup opened.
        Singleton<UIPetListManager>.Instance.SetPetButtonEnable(lastFlag, lastHome);
        animationButton.enabled = true;
    }

    /// <summary>
    /// 任意のウィンドウを画面上から閉じる
    /// </summary>
    public void RecycleEnd()
    {
        popUpWindow = false;
        //プロパティパネルを閉じる
        Singleton<UIPetListManager>.Instance.ClosePropertyPanel();
        // Same camera restore as PopWindowClose, but the property panel closes and the buttons
        // reset to 0, 0.
        scrollCameraList.GetComponent<Camera>().depth = 6;
        //優先操作権を戻す
        scrollCameraList.GetComponent<UICamera>().enabled = true;
        Singleton<UIPetListManager>.Instance.SetPetButtonEnable(0, 0);
        animationButton.enabled = true;
    }


    

    #endregion

}
