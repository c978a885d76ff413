/*
 * Runs a one-time tutorial that walks the player through getting and wearing a free hat, getting
 * and activating a pet, and wearing an armor, and then, when the materials are there, smithing the
 * body and hat equipment. guideTrigger starts the guideStart coroutine, which waits for the main
 * game UI and then runs each step's coroutine in order. Each step first checks the player's items,
 * pets or equipment, and does nothing when that part is already done. A step shows message
 * windows, then counts the shared progress field down from its STEP_NUM entry to STEP_MAX times
 * its index, and at set values lifts a UI control (highLightObj) out of its panel onto this
 * object's MainPanel. Each call to clickCallBack puts the control back, clears the highlight state
 * and lowers progress by one, while skip jumps to the step's end value; other code can hand in
 * targets through setHighLightObj and end the pet list wait through waitPetListInfo.
 */
using UnityEngine;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using Toram.Common.Pets;

public class GuideMgr : MonoBehaviour
{
    /// <summary>
    /// Item id looked for in the bag by hasSmithingBodyMat; guideStart runs the smithing steps only
    /// when it is present.
    /// </summary>
    public const int smith_armor_id = 25999;
    /// <summary>
    /// Item id looked for in the bag by hasSmithingHatMat, the hat half of the same smithing check
    /// in guideStart.
    /// </summary>
    public const int smith_hat_id = 25001;
    /// <summary>
    /// Holds the player's ReverseTopButton option from Start. Start forces the option off so the
    /// LeftTopButton/RightTopButton paths below point at the expected buttons, and guideStart
    /// restores the saved value when the guide ends (OnDestroy when it goes before its end).
    /// </summary>
    private bool   ReverseTopButton;
    /// <summary>
    /// Ids that isFreeHat accepts; owning or wearing any one of them decides whether the hat steps
    /// run.
    /// </summary>
    private readonly int [] free_hat_ids = { 34025, 34034, 34037, 34041, 34053 };
    /// <summary>
    /// Width of each step's band of progress values: step n ends at STEP_MAX * n, and progress /
    /// STEP_MAX maps any value in the band back to step n.
    /// </summary>
    private const byte STEP_MAX = 20;
    /// <summary>
    /// Values index STEP_NUM and multiply STEP_MAX, so their numbering must stay in step with both.
    /// </summary>
    public enum GUIDE_STEP
    {
        GUIDE_GET_HAT = 0,
        GUIDE_DRESS_HAT = 1,
        GUIDE_GET_PET = 2,
        GUIDE_ACTIVE_PET = 3,
        GUIDE_DRESS_ARMOR = 4,
        GUIDE_SMITHING_ARMOR = 5,
        GUIDE_SMITHING_HAT = 6,
    }
    /// <summary>
    /// First progress value of each step, indexed by GUIDE_STEP. Each entry must lie above STEP_MAX
    /// * step and below STEP_MAX * (step + 1); for example 112 for GUIDE_SMITHING_ARMOR gives 112 /
    /// 20 = 5, and that step's loop runs from 112 down to 101, twelve clicks.
    /// </summary>
    private readonly int [] STEP_NUM = {7, 28, 47, 66, 87, 112, 128};
    /// <summary>
    /// The control currently singled out; set by a step's lookup or by setHighLightObj, and cleared
    /// by clickCallBack.
    /// </summary>
    GameObject highLightObj = null;
    /// <summary>
    /// int.MinValue means never triggered and int.MaxValue means triggered but no step entered yet;
    /// otherwise it counts down by one per clickCallBack. Its value is also the name of the effect
    /// child that flicker attaches and clickCallBack destroys.
    /// </summary>
    int        progress = int.MinValue;
    /// <summary>
    /// Parent of highLightObj before initHighLightObj moved it. Non-null means the current target
    /// is already lifted, which the step loops test so a target is lifted only once.
    /// </summary>
    Transform oldTrans = null;
    /// <summary>
    /// Local position under oldTrans, written back when the control is returned.
    /// </summary>
    Vector3 oldPos;
    /// <summary>
    /// Event window opened on first use by waitEventMessageWindowClose and kept for later messages.
    /// </summary>
    UIEventMessageWindow uiEventMessageWindow;
    /// <summary>
    /// Linear scan of free_hat_ids; any other id, 0 included, gives false.
    /// </summary>
    public bool isFreeHat(int cur_id)
    {

        foreach (int free_id in free_hat_ids)
        {
            if (cur_id == free_id)
            {
                return true;
            }
        }
        return false;
    }
    
    /// <summary>
    /// Value a step's countdown starts at, read from STEP_NUM; GUIDE_DRESS_HAT gives 28.
    /// </summary>
    private int curGuideFirstProgress(GUIDE_STEP step)
    {
        return STEP_NUM[(int)step];
    }
    /// <summary>
    /// Value at which a step's loop stops; GUIDE_DRESS_HAT gives 20 * 1 = 20, so that loop runs for
    /// progress 28 down to 21.
    /// </summary>
    private int curGuideLastProgress(GUIDE_STEP step)
    {
        return STEP_MAX * (int)step;
    }
    public UIEventMessageWindow getUIEventMessageWindow()
    {
        return uiEventMessageWindow;
    }
    /// <summary>
    /// Releases the current target through clickCallBack first, then sets progress to the current
    /// step's end value so the step's while test fails on its next pass. At progress 25,
    /// curGuideProgress is 1 and progress becomes 20.
    /// </summary>
    private void skip()
    {
        clickCallBack();
        progress = curGuideLastProgress(curGuideProgress());
    }

    Transform highLightTrans;
    GameObject skipBtn;
    // Use this for initialization
    void Start()
    {
        // Paths are relative to this object; this MainPanel becomes the parent of lifted controls
        // and holds the numbered effect children that flicker looks up.
        highLightTrans = transform.Find("Camera/MainPanel");
        skipBtn = transform.Find("Camera/MainPanel/Button").gameObject;
        // The guide's own camera: hidden while event windows are up, and the target camera when a
        // control is moved off a drag camera.
        camera = GetComponentInChildren<Camera>();
        playerDataManager = PlayerDataManager.FindPlayer().GetComponent<PlayerDataManager>();
        systemTextManager = Singleton<LocalizeManager>.Instance.Get(LocalizeManager.LocalizeType.System) as SystemTextManager;
        uiMainManager = Singleton<UIMainManager>.Instance;
        ReverseTopButton = Singleton<OptionManager>.Instance.OptionsSystem.ReverseTopButton;
        // Forced off for the length of the guide. guideStart writes the saved value back at the
        // end, and OnDestroy when the guide goes before its end.
        Singleton<OptionManager>.Instance.OptionsSystem.setReverseTopButton(false);
    }
    void OnDestroy()
    {
        Singleton<OptionManager>.Instance.OptionsSystem.setReverseTopButton(ReverseTopButton);
    }
    /// <summary>
    /// Integer division picks the step from the band: 66 / 20 = 3, GUIDE_ACTIVE_PET. Between steps
    /// progress rests at the finished step's end value, so the result still names that step.
    /// </summary>
    public GUIDE_STEP curGuideProgress()
    {
        return (GUIDE_STEP)(progress / STEP_MAX);
    }
    /// <summary>
    /// Public way in to skip, ending whichever step is running.
    /// </summary>
    public void curGuideExpOver()
    {
        skip();
    }
    /// <summary>
    /// Lets other code hand in the next target; the running step's loop lifts it with
    /// initHighLightObj about a second later, as long as oldTrans is null.
    /// </summary>
    public void setHighLightObj(GameObject obj)
    {
        highLightObj = obj;
    }
    /// <summary>
    /// Waits one second, then sets the object's scale back to one and resets its UIButtonScale if
    /// it has one; clickCallBack starts it for controls handed back at progress 5 and 45.
    /// </summary>
    IEnumerator resumeHighLightObjScale(GameObject obj)
    {
        yield return new WaitForSeconds(1f);    
        obj.transform.localScale = Vector3.one;
        {
            UIButtonScale buttonScale = obj.GetComponent<UIButtonScale>();
            if (buttonScale != null)
            {
            buttonScale.resetmScale();
            }
        }
    }
    /// <summary>
    /// Same reset as resumeHighLightObjScale but at the end of the current frame; clickCallBack
    /// uses it at progress 62.
    /// </summary>
    IEnumerator resumeHighLightObjScaleOneFrame(GameObject obj)
    {
        yield return new WaitForEndOfFrame();    
        obj.transform.localScale = Vector3.one;
        {
            UIButtonScale buttonScale = obj.GetComponent<UIButtonScale>();
            if (buttonScale != null)
            {
                buttonScale.resetmScale();
            }
        }
    }
    /// <summary>
    /// Called once per click on the target. The effect child is looked up by the current progress
    /// before progress is lowered, because flicker attached it under that same number.
    /// </summary>
    public void clickCallBack()
    {
        if (highLightObj != null)
        {
            Transform effect = highLightObj.transform.Find(progress.ToString());
            if (effect != null)
            {
                Destroy(effect.gameObject);
            }
        }
        if (highLightObj != null)
        {
            // oldTrans set means the target was borrowed from another panel and is returned there.
            // Otherwise a target of the guide's own is destroyed; a control that was not lifted
            // yet stays where it is.
            if (oldTrans != null)
            {
                highLightObj.transform.parent = oldTrans;
                LayerChecker.SetLayer(highLightObj, oldTrans.gameObject.layer);
                highLightObj.transform.localPosition = oldPos;

                // SetActive(false) then true runs the components' disable and enable handlers
                // again under the restored parent; objects with a GashaponEffectPlayer are left
                // alone.
                if (highLightObj.GetComponent<GashaponEffectPlayer>() == null)
                {
                highLightObj.SetActive(false);
                highLightObj.SetActive(true);
                }
                // curGuideLastProgress gives 0 and 40 here, so these are progress 5 and 45.
                if (progress == curGuideLastProgress(GUIDE_STEP.GUIDE_GET_HAT)+5
                 || progress == curGuideLastProgress(GUIDE_STEP.GUIDE_GET_PET)+5)
                {
                StartCoroutine(resumeHighLightObjScale(highLightObj));
                }
                // curGuideLastProgress(GUIDE_ACTIVE_PET) is 60, so this is progress 62, where
                // guideActivePet targets the pet activate button.
                if (progress == curGuideLastProgress(GUIDE_STEP.GUIDE_ACTIVE_PET)+2)
                {
                    StartCoroutine(resumeHighLightObjScaleOneFrame(highLightObj));
                }
            }
            else if (highLightObj.transform.IsChildOf(transform))
            {
                Destroy(highLightObj);
            }

        }
        // Clearing both fields lets the step loop look up or accept a fresh target for the new
        // progress value.
        highLightObj = null;
        oldTrans = null;
        progress--;
        // showSkipBtn(true) is only called when a step starts, so after the first click the skip
        // button stays hidden for the rest of that step.
        showSkipBtn(false);
    }
    /// <summary>
    /// Only the first call starts the guide: setting int.MaxValue takes progress off int.MinValue,
    /// so later calls do nothing.
    /// </summary>
    public void guideTrigger()
    {
        if (progress == int.MinValue)
        {
            progress = int.MaxValue;
            StartCoroutine(guideStart());
        }
    }
    IEnumerator guideStart()
    {
        // Holds the guide back, one frame at a time, until the main manager exists and its state
        // is MainGame.
        while (uiMainManager == null || uiMainManager.ActiveState != UIActiveState.MainGame )
        {
            yield return null;
        }
        // Steps run strictly in order, each awaited to its end; a step whose own check finds the
        // work done returns at once.
        yield return StartCoroutine(guideGetHat());
        yield return StartCoroutine(guideDressHat());
        yield return StartCoroutine(guideGetPet());
        yield return StartCoroutine(guideActivePet());
        yield return StartCoroutine(guideDressArmor());
        // The two smithing steps run only when both equipped pieces report Slot1 as 0 and both
        // materials are in the bag; otherwise the guide ends after the armor step.
        if (hasEquipNotSmithingHat() && hasEquipNotSmithingBody() && hasSmithingHatMat() && hasSmithingBodyMat())
        {
            yield return StartCoroutine(guideSmithingArmor());
            yield return StartCoroutine(guideSmithingHat());
        }
        uiMainManager.clearGuide();
        // showSkipBtn tests this key with HasKey, so the skip button only appears once a guide has
        // run to its end before.
        PlayerPrefs.SetInt("guide_over", 1);
        PlayerPrefs.Save();
        Singleton<OptionManager>.Instance.OptionsSystem.setReverseTopButton(ReverseTopButton);
    }
    /// <summary>
    /// Waits a hundredth of a second, then moves this panel's effect child named by progressTemp
    /// under highLightObj. progressTemp holds progress as it was when called, the same name
    /// clickCallBack destroys; SetParent with false keeps the child's local values. If the target
    /// was cleared meanwhile, the effect stays where it was.
    /// </summary>
    IEnumerator flicker(byte flickerNum, int progressTemp)
    {
        yield return new WaitForSeconds(0.01f);
        Transform effect = transform.Find("Camera/MainPanel/" + progressTemp);
        if (effect != null) 
        {
            if (highLightObj != null)
            {
                effect.SetParent(highLightObj.transform, false);
                effect.gameObject.SetActive(true);
            }
        }
    }
    /// <summary>
    /// The button shows only when needShow is true and the guide_over key exists, whatever value it
    /// holds; every other case hides it.
    /// </summary>
    void showSkipBtn(bool needShow)
    {
        if (needShow)
        {
           if(PlayerPrefs.HasKey("guide_over"))
           {
             skipBtn.SetActive(true);
           }
            else
           {
             skipBtn.SetActive(false);
           }
        }
        else
        {
            skipBtn.SetActive(false);
        }
    }
    /// <summary>
    /// Opens the event window when none is kept, then shows content and each entry of contents in
    /// turn, waiting each time until its button is pushed. The wait loops also end if the window
    /// object is gone.
    /// </summary>
    IEnumerator waitEventMessageWindowClose(string userName, string content, string[] contents = null)
    {
        if (uiEventMessageWindow == null)
        {
            uiMainManager.ElicitMainUI(UIMainManager.UIElicitFlag.Non, 5);
            uiMainManager.ChangePanelLoad(UIActiveState.EventWindow);
            // Kept for later calls; Unity's == treats a destroyed component as null, which brings
            // this branch back and opens the window again.
            uiEventMessageWindow = uiMainManager.ActiveManager.GetComponent<UIEventMessageWindow>();
        }
        // The guide camera is off while the messages are up and on again after the last one is
        // answered.
        camera.gameObject.SetActive(false);
        uiEventMessageWindow.SetUserName(string.Empty);
        uiEventMessageWindow.SetMessage(content, 7);
        uiEventMessageWindow.ButtonFade(true);
        while (uiEventMessageWindow != null && !uiEventMessageWindow.ButtonPushedCheck())
        {
            yield return null;
        }
        if (contents != null)
        {
            for (int i = 0; i < contents.Length; i++)
            {
                uiEventMessageWindow.ButtonFade(true);
                uiEventMessageWindow.SetMessage(contents[i], 7);
            while (uiEventMessageWindow != null && !uiEventMessageWindow.ButtonPushedCheck())
            {
                yield return null;
            }
            }
        }
        camera.gameObject.SetActive(true);
    }
    /// <summary>
    /// Lifts highLightObj: stores its parent and local position, moves it under this MainPanel on
    /// layer 26, then handles drag cameras and button scale and attaches the effect. A null target
    /// does nothing.
    /// </summary>
    void initHighLightObj()
    {
        if (highLightObj != null)
        {
            oldTrans = highLightObj.transform.parent;
            oldPos = highLightObj.transform.localPosition;
            highLightObj.transform.parent = highLightTrans;
            LayerChecker.SetLayer(highLightObj, 26);

            if (highLightObj.GetComponent<GashaponEffectPlayer>() == null)
            {
            highLightObj.SetActive(false);
            highLightObj.SetActive(true);
            }
        }
        else
        {
            return;
        }
        // A control seen through a drag camera is placed through screen space: its screen point
        // under that camera becomes a world point under the guide camera, so it keeps its spot on
        // screen, and the UIDragCamera is then removed.
        UIDragCamera uiDragCamera = highLightObj.GetComponent<UIDragCamera>();
        if (uiDragCamera != null)
        {
            var pos = highLightObj.GetComponent<UIDragCamera>().draggableCamera.GetComponent<Camera>().WorldToScreenPoint(highLightObj.transform.position);
            highLightObj.transform.position = camera.ScreenToWorldPoint(pos);
            Destroy(highLightObj.GetComponent<UIDragCamera>());
        }
        UIButtonScale uiButtonScale = highLightObj.GetComponent<UIButtonScale>();
        if (uiButtonScale != null && uiButtonScale.tweenTarget != null)
        {
            uiButtonScale.resetmScale();
        }
        // Controls with a GashaponEffectPlayer get no effect child.
        if (highLightObj.GetComponent<GashaponEffectPlayer>() == null)
        {
            StartCoroutine(flicker(6, progress));
        }
    }
    /// <summary>
    /// Runs only when the player neither wears nor owns a free hat. Progress 7 lifts the shop
    /// button and 1 the RightTopButton; targets for 6 to 2 come in through setHighLightObj.
    /// </summary>
    IEnumerator guideGetHat()
    {
        if (!isHasDressHat() && !isHasHat())
        {
            yield return StartCoroutine(waitEventMessageWindowClose(systemTextManager.Get("guideTitle"), systemTextManager.Get("guideDressHatDraw")));
            progress = curGuideFirstProgress(GUIDE_STEP.GUIDE_GET_HAT);
            showSkipBtn(true);
            while (progress > curGuideLastProgress(GUIDE_STEP.GUIDE_GET_HAT))
            {
                if (progress == curGuideFirstProgress(GUIDE_STEP.GUIDE_GET_HAT))
                {
                    if (highLightObj == null && oldTrans == null)
                    {
                        // Main panel loaded again after the event window, with a short wait so the
                        // button exists before Find.
                        uiMainManager.ChangePanelLoad(UIActiveState.MainGame);
                        yield return new WaitForSeconds(0.05f);
                        highLightObj = Singleton<UIMainManager>.Instance.transform.Find("Camera/MainPanel/ClockChatButton/ShopButton").gameObject;
                        initHighLightObj();
                    }
                }
                else if (progress == curGuideLastProgress(GUIDE_STEP.GUIDE_GET_HAT) + 1)
                {
                    if (highLightObj == null && oldTrans == null)
                    {
                        highLightObj = Singleton<UIMainManager>.Instance.transform.Find("Camera/MainPanel/RightTopButton").gameObject;
                        initHighLightObj();
                    }
                }
                else if (highLightObj != null && oldTrans == null)
                {//need wait, otherwise panel will remove other items
                    yield return new WaitForSeconds(1);
                    initHighLightObj();
                }
                yield return null;
            }
        }
    }
    /// <summary>
    /// Gathers bag items of the two types plus the orb manager's items of the same types, and looks
    /// for any free hat id among them.
    /// </summary>
    bool isHasHat()
    {
        ItemDBData.ItemType [] itemTypes = { ItemDBData.ItemType.AddEquip, ItemDBData.ItemType.AvatarOption };
        List<ItemData> itemList = playerDataManager.ItemManager.GetItemTypeList(itemTypes);
        var orbEquipItemList = Singleton<OrbManager>.Instance.OrbEquipItemManager.GetItemTypeList(itemTypes).ToArray();
        itemList.AddRange(orbEquipItemList);
        foreach (ItemData item in itemList)
        {
            if (isFreeHat(item.Id))
            {
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// True only when the decoration slot holds one of the free hats; an empty slot gives false.
    /// </summary>
    bool isHasDressHat()
    {
        return playerDataManager.PlayerStatus.EquipItemData.Decoration != null && isFreeHat(playerDataManager.PlayerStatus.EquipItemData.Decoration.Id);
    }
    /// <summary>
    /// Runs when a free hat is owned but not worn. Countdown 28 to 21: 28 LeftTopButton, 24
    /// decoration slot, 23 first item button, 22 enter button, 21 RightTopButton; 27 to 25 take
    /// targets from setHighLightObj.
    /// </summary>
    IEnumerator guideDressHat()
    {
        if (!isHasDressHat() && isHasHat())
        {
            progress = curGuideFirstProgress(GUIDE_STEP.GUIDE_DRESS_HAT);
            yield return StartCoroutine(waitEventMessageWindowClose(systemTextManager.Get("guideTitle"), systemTextManager.Get("guideDressHatGetSuc")));
            showSkipBtn(true);
            while (progress > curGuideLastProgress(GUIDE_STEP.GUIDE_DRESS_HAT))
            {
                if (progress == curGuideFirstProgress(GUIDE_STEP.GUIDE_DRESS_HAT))
                {
                    if (highLightObj == null && oldTrans == null)
                    {
                        uiMainManager.ChangePanelLoad(UIActiveState.MainGame);
                        yield return new WaitForSeconds(0.05f);
                        highLightObj = Singleton<UIMainManager>.Instance.transform.Find("Camera/MainPanel/LeftTopButton").gameObject;
                        initHighLightObj();
                    }
                }
                else if (progress == curGuideFirstProgress(GUIDE_STEP.GUIDE_DRESS_HAT) - 7)
                {
                    if (highLightObj == null && oldTrans == null)
                    {
                        highLightObj = Singleton<UIMainManager>.Instance.transform.Find("Camera/MainPanel/RightTopButton").gameObject;
                        initHighLightObj();
                    }
                }
                else
                {
                    if (highLightObj != null && oldTrans == null)
                    {//need wait, otherwise panel will remove other items
                        yield return new WaitForSeconds(1);
                        initHighLightObj();
                    }
                    // Only while no target is set does the step look one up itself, from the panel
                    // that is open; if that panel is not found, the check repeats next frame.
                    if (highLightObj == null)
                    {
                        if (progress == curGuideFirstProgress(GUIDE_STEP.GUIDE_DRESS_HAT) - 4)
                        {
                            UIEquipMainManager equipMainManager = FindObjectOfType<UIEquipMainManager>();
                            if (equipMainManager != null)
                            {
                                highLightObj = equipMainManager.getequipSlotButtonObject()[(int)ItemDBData.EquipType.Decoration];
                            }
                        }
                        else if (progress == curGuideFirstProgress(GUIDE_STEP.GUIDE_DRESS_HAT) - 5)
                        {
                            UIItemListManager itemListManager = FindObjectOfType<UIItemListManager>();
                            if (itemListManager != null)
                            {
                                highLightObj = itemListManager.getbuttonLists()[0].gameObject;
                            }
                        }
                        else if (progress == curGuideFirstProgress(GUIDE_STEP.GUIDE_DRESS_HAT) - 6)
                        {
                            UIItemListManager itemListManager = FindObjectOfType<UIItemListManager>();
                            if (itemListManager != null)
                            {
                                highLightObj = itemListManager.enterBtn;
                            }
                        }
                    }
                }
                yield return null;
            }

            // The closing message shows only when the hat is worn by the end, so a step that ends
            // without it shows nothing more.
            if (isHasDressHat())
            {
                yield return StartCoroutine(waitEventMessageWindowClose(systemTextManager.Get("guideTitle"), systemTextManager.Get("guideDressHatOver")));
            }
        }
    }
    /// wait for all info of pet comes back
    public bool waitPetListInfo
    {
        get;
        set;
    }
    /// <summary>
    /// Sets the flag, asks the game manager for the pet list, then waits frame by frame until other
    /// code sets waitPetListInfo back to false.
    /// </summary>
    IEnumerator freshPetList()
    {
        waitPetListInfo = true;
        Singleton<GameManager>.Instance.PetGetList();
        while (waitPetListInfo)
        {
            yield return null;
        }
    }
    /// <summary>
    /// True when PetList holds a pet with either of the two ids that isHasActivePet also checks.
    /// </summary>
    bool isHasPet()
    {
        List<PetData> petList = playerDataManager.PetList;
        foreach (PetData petData in petList)
        {
            if (petData.Id == 50010 || petData.Id == 50800)
            {
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// Same two ids, but only pets whose Flag has bit 0x2 set count.
    /// </summary>
    bool isHasActivePet()
    {
        List<PetData> petList = playerDataManager.PetList;
        foreach (PetData petData in petList)
        {
            if ((petData.Flag & 0x2) != 0)
            {
                if (petData.Id == 50010 || petData.Id == 50800)
                {
                    return true;
                }
            }
        }
        return false;
    }
    /// <summary>
    /// Runs when neither pet is owned, or active. An intro message with three follow-ups, then 47
    /// lifts the shop button and 41 the RightTopButton; 46 to 42 come from setHighLightObj.
    /// </summary>
    IEnumerator guideGetPet()
    {   
        if (!isHasActivePet() && !isHasPet())
        {
            string content = systemTextManager.Get("guidePetDrawDes0");
            string[] contents = { systemTextManager.Get("guidePetDrawDes1"), systemTextManager.Get("guidePetDrawDes2"), systemTextManager.Get("guidePetDrawDes3") };
            yield return StartCoroutine(waitEventMessageWindowClose(systemTextManager.Get("guideTitle"), content, contents));
            progress = curGuideFirstProgress(GUIDE_STEP.GUIDE_GET_PET);
            showSkipBtn(true);
            while (progress > curGuideLastProgress(GUIDE_STEP.GUIDE_GET_PET))
            {
                if (progress == curGuideFirstProgress(GUIDE_STEP.GUIDE_GET_PET))
                {
                    if (highLightObj == null && oldTrans == null)
                    {
                        uiMainManager.ChangePanelLoad(UIActiveState.MainGame);
                        yield return new WaitForSeconds(0.05f);
                        highLightObj = Singleton<UIMainManager>.Instance.transform.Find("Camera/MainPanel/ClockChatButton/ShopButton").gameObject;
                        initHighLightObj();
                    }
                }
                else if (progress == curGuideLastProgress(GUIDE_STEP.GUIDE_GET_PET) + 1)
                {
                    if (highLightObj == null && oldTrans == null)
                    {
                        highLightObj = Singleton<UIMainManager>.Instance.transform.Find("Camera/MainPanel/RightTopButton").gameObject;
                        initHighLightObj();
                    }
                }
                else if (highLightObj != null && oldTrans == null)
                {//need wait, otherwise panel will remove other items
                    yield return new WaitForSeconds(1);
                    initHighLightObj();
                }
                yield return null;
            }
        }
    }
    IEnumerator guideActivePet()
    {
        // The pet list is refreshed first so the checks below see the pets as they are after the
        // previous step.
        yield return StartCoroutine(freshPetList());
        // Countdown 66 to 61: 66 LeftTopButton, 62 the pet panel's activate button, 61
        // RightTopButton; 65 to 63 come from setHighLightObj.
        if (!isHasActivePet() && isHasPet())
        {
            progress = curGuideFirstProgress(GUIDE_STEP.GUIDE_ACTIVE_PET);
            yield return StartCoroutine(waitEventMessageWindowClose(systemTextManager.Get("guideTitle"), systemTextManager.Get("guidePetGetSucDes0"), new string[] { systemTextManager.Get("guidePetGetSucDes1") }));
            showSkipBtn(true);
            while (progress > curGuideLastProgress(GUIDE_STEP.GUIDE_ACTIVE_PET))
            {
                if (progress == curGuideFirstProgress(GUIDE_STEP.GUIDE_ACTIVE_PET))
                {
                    if (highLightObj == null && oldTrans == null)
                    {
                        uiMainManager.ChangePanelLoad(UIActiveState.MainGame);
                        yield return new WaitForSeconds(0.05f);
                        highLightObj = Singleton<UIMainManager>.Instance.transform.Find("Camera/MainPanel/LeftTopButton").gameObject;
                        initHighLightObj();
                    }
                }
                else if (progress == curGuideFirstProgress(GUIDE_STEP.GUIDE_ACTIVE_PET) - 5)
                {
                    if (highLightObj == null && oldTrans == null)
                    {
                        highLightObj = Singleton<UIMainManager>.Instance.transform.Find("Camera/MainPanel/RightTopButton").gameObject;
                        initHighLightObj();
                    }
                }
                else
                {
                    if (highLightObj != null && oldTrans == null)
                    {//need wait, otherwise panel will remove other items
                        yield return new WaitForSeconds(1);
                        initHighLightObj();
                    }
                    if (highLightObj == null)
                    {
                        if (progress == curGuideFirstProgress(GUIDE_STEP.GUIDE_ACTIVE_PET) - 4)
                        {
                            UIPetMainManager petMainManager = FindObjectOfType<UIPetMainManager>();
                            if (petMainManager != null)
                            {
                                highLightObj = petMainManager.activeBtn;
                            }
                        }
                    }
                }
                yield return null;
            }
            // The closing message shows only when one of the pets is active by the end.
            if (isHasActivePet())
            {
                yield return StartCoroutine(waitEventMessageWindowClose(systemTextManager.Get("guideTitle"), systemTextManager.Get("guidePetOver")));
            }
        }
    }
    /// <summary>
    /// Body slot checked for item id 20002, the id isHasArmor looks for in the bag.
    /// </summary>
    bool isHasDressArmor()
    {
        return playerDataManager.PlayerStatus.EquipItemData.Body != null && playerDataManager.PlayerStatus.EquipItemData.Body.Id == 20002;
    }
    bool isHasArmor()
    {
        foreach (ItemData item in playerDataManager.ItemManager.BagItemList)
        {
            if (item.Id == 20002)
            {
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// Runs when that armor is in the bag but not worn. Countdown 87 to 81: 87 LeftTopButton, 83
    /// first item button, 82 enter button, 81 RightTopButton; 86 to 84 come from setHighLightObj.
    /// </summary>
    IEnumerator guideDressArmor()
    {
        if (!isHasDressArmor() && isHasArmor())
        {
            progress = curGuideFirstProgress(GUIDE_STEP.GUIDE_DRESS_ARMOR);
            yield return StartCoroutine(waitEventMessageWindowClose(systemTextManager.Get("guideTitle"), systemTextManager.Get("guideDressArmorSuc")));
            showSkipBtn(true);
            while (progress > curGuideLastProgress(GUIDE_STEP.GUIDE_DRESS_ARMOR))
            {
                if (progress == curGuideFirstProgress(GUIDE_STEP.GUIDE_DRESS_ARMOR))
                {
                    if (highLightObj == null && oldTrans == null)
                    {
                        uiMainManager.ChangePanelLoad(UIActiveState.MainGame);
                        yield return new WaitForSeconds(0.05f);
                        highLightObj = Singleton<UIMainManager>.Instance.transform.Find("Camera/MainPanel/LeftTopButton").gameObject;
                        initHighLightObj();
                    }
                }
                else if (progress == curGuideFirstProgress(GUIDE_STEP.GUIDE_DRESS_ARMOR) - 6)
                {
                    if (highLightObj == null && oldTrans == null)
                    {
                        highLightObj = Singleton<UIMainManager>.Instance.transform.Find("Camera/MainPanel/RightTopButton").gameObject;
                        initHighLightObj();
                    }
                }
                else
                {
                    if (highLightObj != null && oldTrans == null)
                    {//need wait, otherwise panel will remove other items
                        yield return new WaitForSeconds(1);
                        initHighLightObj();
                    }
                    if (highLightObj == null)
                    {
                        if (progress == curGuideFirstProgress(GUIDE_STEP.GUIDE_DRESS_ARMOR) - 4)
                        {
                            UIItemListManager itemListManager = FindObjectOfType<UIItemListManager>();
                            if (itemListManager != null)
                            {
                                highLightObj = itemListManager.getbuttonLists()[0].gameObject;
                            }

                        }
                        else if (progress == curGuideFirstProgress(GUIDE_STEP.GUIDE_DRESS_ARMOR) - 5)
                        {
                            UIItemListManager itemListManager = FindObjectOfType<UIItemListManager>();
                            if (itemListManager != null)
                            {
                                highLightObj = itemListManager.enterBtn;
                            }
                        }
                    }
                }
                yield return null;
            }
            if (isHasDressArmor())
            {
                yield return StartCoroutine(waitEventMessageWindowClose(systemTextManager.Get("guideTitle"), systemTextManager.Get("guideDressArmorOver")));
            }
        }
    }
    /// <summary>
    /// True when a body piece is equipped and its Slot1 is 0.
    /// </summary>
    bool hasEquipNotSmithingBody()
    {
        return playerDataManager.ItemManager.GetEquipData(ItemDBData.EquipType.Body) != null && playerDataManager.ItemManager.GetEquipData(ItemDBData.EquipType.Body).Slot1 == 0;
    }
    bool hasSmithingBodyMat()
    {
        foreach (ItemData item in playerDataManager.ItemManager.BagItemList)
        {
            if (item.Id == smith_armor_id)
            {
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// Has no check of its own; guideStart decides. Countdown 112 to 101: 112 LeftTopButton, 111 to
    /// 109 from setHighLightObj, 108 crista panel talk, 107 node entry 3, 106 body slot, 105
    /// smithing button, 104 first item, 103 enter, 102 LeftTopButton, 101 crista panel talk.
    /// </summary>
    IEnumerator guideSmithingArmor()
    {
        progress = curGuideFirstProgress(GUIDE_STEP.GUIDE_SMITHING_ARMOR);
        yield return StartCoroutine(waitEventMessageWindowClose(systemTextManager.Get("guideTitle"), systemTextManager.Get("guideSmithing")));
        showSkipBtn(true);
        while (progress > curGuideLastProgress(GUIDE_STEP.GUIDE_SMITHING_ARMOR))
        {
            if (progress == curGuideFirstProgress(GUIDE_STEP.GUIDE_SMITHING_ARMOR))
            {
                if (highLightObj == null && oldTrans == null)
                {
                    uiMainManager.ChangePanelLoad(UIActiveState.MainGame);
                    yield return new WaitForSeconds(0.05f);
                    highLightObj = Singleton<UIMainManager>.Instance.transform.Find("Camera/MainPanel/LeftTopButton").gameObject;
                    initHighLightObj();
                }
            }
            else if (progress == curGuideFirstProgress(GUIDE_STEP.GUIDE_SMITHING_ARMOR) - 10)
            {
                if (highLightObj == null && oldTrans == null)
                {
                    // At progress 102 the step waits five seconds before lifting LeftTopButton.
                    yield return new WaitForSeconds(5);  
                    highLightObj = Singleton<UIMainManager>.Instance.transform.Find("Camera/MainPanel/LeftTopButton").gameObject;
                    initHighLightObj();
                }
            }

            else
            {
                if (highLightObj != null && oldTrans == null)
                {//need wait, otherwise panel will remove other items
                    yield return new WaitForSeconds(1);
                    initHighLightObj();
                }
                if (highLightObj == null)
                {
                    if (progress == curGuideFirstProgress(GUIDE_STEP.GUIDE_SMITHING_ARMOR) - 4)
                    {
                        // At progress 108 the panel is lifted here, a second later in the same
                        // pass, instead of through the general lift branch.
                        var cristaPanel = FindObjectOfType<UIEquipCristaPanel>();
                        if (cristaPanel != null)
                        {
                            highLightObj = cristaPanel.getcristaBg();
                            yield return new WaitForSeconds(1);
                            initHighLightObj();
                            // Colliders under the lifted panel are off while the talk runs, so
                            // raycasts cannot hit its controls; they go back on before
                            // clickCallBack returns the panel and lowers progress to 107.
                            BoxCollider[] boxColliders = highLightObj.GetComponentsInChildren<BoxCollider>();
                            foreach (var child in boxColliders)
                            {
                                child.enabled = false;
                            }
                            yield return StartCoroutine(showGuideTalk(systemTextManager.Get("guideTitle"),
                            new string[]{systemTextManager.Get("guideSmithingDes0"),
                                         systemTextManager.Get("guideSmithingDes1"),
                                         systemTextManager.Get("guideSmithingDes2")}));
                            foreach (var child in boxColliders)
                            {
                                child.enabled = true;
                            }
                            clickCallBack();
                        }
                    }
                    else if (progress == curGuideFirstProgress(GUIDE_STEP.GUIDE_SMITHING_ARMOR) - 5)
                    {
                        var cristaPanel = FindObjectOfType<UIEquipCristaPanel>();
                        if (cristaPanel != null)
                        {
                            highLightObj = cristaPanel.getnodeDic()[3];
                        }
                    }
                    else if (progress == curGuideFirstProgress(GUIDE_STEP.GUIDE_SMITHING_ARMOR) - 6)
                    {
                        UIEquipMainManager equipMainManager = FindObjectOfType<UIEquipMainManager>();
                        if (equipMainManager != null)
                        {
                            highLightObj = equipMainManager.getequipSlotButtonBody().gameObject;
                        }
                    }
                    else if (progress == curGuideFirstProgress(GUIDE_STEP.GUIDE_SMITHING_ARMOR) - 7)
                    {
                        UIEquipMainManager equipMainManager = FindObjectOfType<UIEquipMainManager>();
                        if (equipMainManager != null)
                        {
                            highLightObj = equipMainManager.smithingBtn;
                        }
                    }
                    else if (progress == curGuideFirstProgress(GUIDE_STEP.GUIDE_SMITHING_ARMOR) - 8)
                    {
                        UIItemListManager itemListManager = FindObjectOfType<UIItemListManager>();
                        if (itemListManager != null)
                        {
                            highLightObj = itemListManager.getbuttonLists()[0].gameObject;
                        }
                    }
                    else if (progress == curGuideFirstProgress(GUIDE_STEP.GUIDE_SMITHING_ARMOR) - 9)
                    {
                        UIItemListManager itemListManager = FindObjectOfType<UIItemListManager>();
                        if (itemListManager != null)
                        {
                            highLightObj = itemListManager.enterBtn;
                        }
                    }
                    else if (progress == curGuideFirstProgress(GUIDE_STEP.GUIDE_SMITHING_ARMOR) - 11)
                    {
                        // Progress 101 repeats the 108 pattern with the success lines; its
                        // clickCallBack takes progress to 100 and ends the step.
                        var cristaPanel = FindObjectOfType<UIEquipCristaPanel>();
                        if (cristaPanel != null)
                        {
                            highLightObj = cristaPanel.getcristaBg();
                            yield return new WaitForSeconds(1);
                            initHighLightObj();
                            BoxCollider[] boxColliders = highLightObj.GetComponentsInChildren<BoxCollider>();
                            foreach (var child in boxColliders)
                            {
                                child.enabled = false;
                            }
                            yield return StartCoroutine(showGuideTalk(systemTextManager.Get("guideTitle"),
                            new string[]{systemTextManager.Get("guideSmithingSucDes0"),
                                         systemTextManager.Get("guideSmithingSucDes1"),
                                         systemTextManager.Get("guideSmithingSucDes2")}));
                            foreach (var child in boxColliders)
                            {
                                child.enabled = true;
                            }
                            clickCallBack();
                        }
                    }
                   
                }
                
            }
            yield return null;
        }
    }
    bool hasEquipNotSmithingHat()
    {
        // && binds tighter than ||, so this is true when either the decoration or the avatar
        // decoration slot holds an item whose Slot1 is 0.
        return playerDataManager.ItemManager.GetEquipData(ItemDBData.EquipType.Decoration) != null && playerDataManager.ItemManager.GetEquipData(ItemDBData.EquipType.Decoration).Slot1 == 0 || playerDataManager.ItemManager.GetEquipData(ItemDBData.EquipType.AvatarDecoration) != null && playerDataManager.ItemManager.GetEquipData(ItemDBData.EquipType.AvatarDecoration).Slot1 == 0;
    }
    bool hasSmithingHatMat()
    {
        foreach (ItemData item in playerDataManager.ItemManager.BagItemList)
        {
            if (item.Id == smith_hat_id)
            {
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// Runs straight after the armor smithing step with no intro message. Countdown 128 to 121: 128
    /// node entry 2, 127 decoration slot, 126 smithing button, 125 first item, 124 enter, 123
    /// LeftTopButton after five seconds, 122 crista panel with six lines, 121 RightTopButton.
    /// </summary>
    IEnumerator guideSmithingHat()
    {
        progress = curGuideFirstProgress(GUIDE_STEP.GUIDE_SMITHING_HAT);
        showSkipBtn(true);
        while (progress > curGuideLastProgress(GUIDE_STEP.GUIDE_SMITHING_HAT))
        {
            if (progress == curGuideFirstProgress(GUIDE_STEP.GUIDE_SMITHING_HAT) - 7)
            {
                if (highLightObj == null && oldTrans == null)
                {
                    highLightObj = Singleton<UIMainManager>.Instance.transform.Find("Camera/MainPanel/RightTopButton").gameObject;
                    initHighLightObj();
                }
            }
            else if (progress == curGuideFirstProgress(GUIDE_STEP.GUIDE_SMITHING_HAT) - 5)
            {
                if (highLightObj == null && oldTrans == null)
                {
                    yield return new WaitForSeconds(5);
                    highLightObj = Singleton<UIMainManager>.Instance.transform.Find("Camera/MainPanel/LeftTopButton").gameObject;
                    initHighLightObj();
                }
            }

            else
            {
                if (highLightObj != null && oldTrans == null)
                {//need wait, otherwise panel will remove other items
                    yield return new WaitForSeconds(1);
                    initHighLightObj();
                }
                if (highLightObj == null)
                {
                    // Progress 128 reaches this branch because the two branches above only test
                    // 121 and 123.
                    if (progress == curGuideFirstProgress(GUIDE_STEP.GUIDE_SMITHING_HAT))
                    {
                        var cristaPanel = FindObjectOfType<UIEquipCristaPanel>();
                        if (cristaPanel != null)
                        {
                            highLightObj = cristaPanel.getnodeDic()[2];
                        }
                    }
                    else if (progress == curGuideFirstProgress(GUIDE_STEP.GUIDE_SMITHING_HAT) - 1)
                    {
                        UIEquipMainManager equipMainManager = FindObjectOfType<UIEquipMainManager>();
                        if (equipMainManager != null)
                        {
                            highLightObj = equipMainManager.getequipSlotButtonObject()[(int)ItemDBData.EquipType.Decoration];
                        }
                    }
                    else if (progress == curGuideFirstProgress(GUIDE_STEP.GUIDE_SMITHING_HAT) - 2)
                    {
                        UIEquipMainManager equipMainManager = FindObjectOfType<UIEquipMainManager>();
                        if (equipMainManager != null)
                        {
                            highLightObj = equipMainManager.smithingBtn;
                        }
                    }
                    else if (progress == curGuideFirstProgress(GUIDE_STEP.GUIDE_SMITHING_HAT) - 3)
                    {
                        UIItemListManager itemListManager = FindObjectOfType<UIItemListManager>();
                        if (itemListManager != null)
                        {
                            highLightObj = itemListManager.getbuttonLists()[0].gameObject;
                        }
                    }
                    else if (progress == curGuideFirstProgress(GUIDE_STEP.GUIDE_SMITHING_HAT) - 4)
                    {
                        UIItemListManager itemListManager = FindObjectOfType<UIItemListManager>();
                        if (itemListManager != null)
                        {
                            highLightObj = itemListManager.enterBtn;
                        }
                    }
                    else if (progress == curGuideFirstProgress(GUIDE_STEP.GUIDE_SMITHING_HAT) - 6)
                    {
                        var cristaPanel = FindObjectOfType<UIEquipCristaPanel>();
                        if (cristaPanel != null)
                        {
                            highLightObj = cristaPanel.getcristaBg();
                            yield return new WaitForSeconds(1);
                            initHighLightObj();
                            // Same collider pattern as the armor step; clickCallBack after the
                            // talk takes progress from 122 to 121.
                            BoxCollider[] boxColliders = highLightObj.GetComponentsInChildren<BoxCollider>();
                            foreach (var child in boxColliders)
                            {
                                child.enabled = false;
                            }
                            yield return StartCoroutine(showGuideTalk(systemTextManager.Get("guideTitle"),
                            new string[]{systemTextManager.Get("guideSmithingOverDes0"),
                                         systemTextManager.Get("guideSmithingOverDes1"),
                                         systemTextManager.Get("guideSmithingOverDes2"),
                                         systemTextManager.Get("guideSmithingOverDes3"),
                                         systemTextManager.Get("guideSmithingOverDes4"),
                                         systemTextManager.Get("guideSmithingOverDes5")}));
                            foreach (var child in boxColliders)
                            {
                                child.enabled = true;
                            }
                            clickCallBack();
                        }
                    }
                }
               
            }
            yield return null;
        }
    }
    /// <summary>
    /// Uses the serialized smithingMessageWindow rather than the event window: shows it, shows each
    /// line and waits for its button, then hides it. A null array only hides it.
    /// </summary>
    IEnumerator showGuideTalk(string title, string[] des)
    {
        if (des != null)
        {
            smithingMessageWindow.gameObject.SetActive(true);
            smithingMessageWindow.SetUserName(string.Empty);

            for (int i = 0; i < des.Length; i++)
            {
                smithingMessageWindow.ButtonFade(true);
                smithingMessageWindow.SetMessage(des[i], 7);
                while (smithingMessageWindow != null && !smithingMessageWindow.ButtonPushedCheck())
                {
                    yield return null;
                }
            }
        }
        smithingMessageWindow.gameObject.SetActive(false);
    }
    /// <summary>
    /// Null until Start runs; guideStart's wait loop checks it before reading ActiveState.
    /// </summary>
    UIMainManager uiMainManager;
    SystemTextManager systemTextManager;
    Camera camera;
    /// <summary>
    /// Assigned in the Inspector; only showGuideTalk shows and hides it.
    /// </summary>
    [SerializeField]
    private UIEventMessageWindow smithingMessageWindow;
    /// <summary>
    /// Found in Start from the player object; source of the equipment, bag and pet data every check
    /// reads.
    /// </summary>
    PlayerDataManager playerDataManager;
}
