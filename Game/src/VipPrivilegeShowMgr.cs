/*
 * Builds a scrollable VIP privilege panel. Start reads a comma-separated id list from system text
 * into VipData entries, and initializeUI clones one template row per entry into a scroll window
 * and puts the description label in a second scroll window. Each row sends its id to
 * OnClickButton, and the buttons dictionary maps that id back to the row so it can be highlighted
 * while the title and description refresh. The top buttons play a sound and change the panel
 * through UIMainManager.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class VipPrivilegeShowMgr : UIBasePanel
{
    [SerializeField]
    private UnityEngine.Transform topLeft;

    [SerializeField]
    private UnityEngine.Transform bottomRight;

    [SerializeField]
    private GameObject scrollButton;

    [SerializeField]
    private UILabel vipDes;
    [SerializeField]
    private UILabel vipDesTitle;

    private OrbManager orbManager = null;
    private UIScrollWindow scrollWindow;
    private UIScrollWindow desScroll;
    [SerializeField]
    private UILabel[] scrollLabelButton = new UILabel[3];

    /// <summary>
    /// Filled once in Start, in the order of the text; the rows and their ids follow this order.
    /// </summary>
    private readonly List<VipData> vipList = new List<VipData>();
    /// <summary>
    /// Keyed by VIP id; a duplicate id overwrites the earlier row, so only the last row with that
    /// id can be highlighted.
    /// </summary>
    private Dictionary<int, UIImageButton> buttons = new Dictionary<int, UIImageButton>();
    /// <summary>
    /// Lets the first refresh start its spring even if a SpringPosition is already enabled.
    /// </summary>
    private bool first = true;

    private void Start ()
	{
        orbManager = Singleton<OrbManager>.Instance;
        // A zero orb count or a zero ticket count asks for a fresh count.
        if (orbManager.OrbNum == 0 || orbManager.AvatarTicket == 0)
        {
            orbManager.GetOrbNum();
        }
        Singleton<UIMainManager>.Instance.ElicitMainUI(UIMainManager.UIElicitFlag.Shop, 5);

        Singleton<UIMainManager>.Instance.SetRightTopButtonType(UITopButtonBase.ActionSystemType.Close);
        Singleton<UIMainManager>.Instance.SetLeftTopButtonType(UITopButtonBase.ActionSystemType.Retrun);
        systemTextManager = (SystemTextManager)Singleton<LocalizeManager>.Instance.Get(LocalizeManager.LocalizeType.System);

        // byte.Parse throws on an empty or non-numeric entry or one above 255, and then
        // initializeUI never runs.
        string[] ids = systemTextManager.Get("VipList").Split(',');
        foreach (string id in ids)
        {
            vipList.Add(new VipData(byte.Parse(id)));
        }
        initializeUI();
    }

    /// <summary>
    /// Drops the label 2000 units below its resting place and springs it back as a slide-in. After
    /// the first call, if a spring is still running, it returns after the drop and keeps the
    /// spring's earlier target, so a click during the slide does not aim the spring at a half-moved
    /// position.
    /// </summary>
    private void freshVipPrivilegeDes(VipData vip = null)
    {
        vipDesTitle.text = string.Format(systemTextManager.Get(vip.nameTitleKey()), vip.level);
        vipDes.text = systemTextManager.Get(vip.desKey );
        Vector3 vipDesPosition = vipDes.transform.localPosition;
        vipDes.transform.localPosition = vipDesPosition - Vector3.up * 2000;
        if (vipDes.gameObject.GetComponent<SpringPosition>() != null && vipDes.gameObject.GetComponent<SpringPosition>().enabled && !first)
        {
            return;
        }
        SpringPosition.Begin(vipDes.gameObject, vipDesPosition, 12);
        first = false;
    }
    private void initializeUI()
    {
        GameObject prefab = Resources.Load("UI/Menu/ScrollWindow") as GameObject;
        prefab = GameObject.Instantiate(prefab) as GameObject;
        prefab.transform.parent = transform;
        scrollWindow = prefab.GetComponent<UIScrollWindow>();

        // The template is active only while rows are cloned, so the clones start active and the
        // template stays hidden.
        scrollButton.SetActive(true);
        // Rows start at y -50 and step down by 100. With three entries y ends at -350, and its
        // negation, 350, is the scroll content height.
        float y = -50;
        foreach (VipData vip in vipList)
        {
            SetButton(string.Format( systemTextManager.Get( vip.nameTitleKey() ),vip.level)
                , string.Empty, string.Empty, y, vip.id, null, false);
                y -= 100;
        }
        scrollButton.SetActive(false);
        scrollWindow.ScrollArea(Vector3.right*2000, new Vector2(0, -y));

        addLabelToScroll(vipDes );
    }
    private void addLabelToScroll( UILabel vipDes )
    {
        GameObject prefab = Resources.Load("UI/Menu/ScrollLabel") as GameObject;
        prefab = GameObject.Instantiate(prefab) as GameObject;
        prefab.transform.parent = transform;
        desScroll = prefab.GetComponent<UIScrollWindow>();
        desScroll.addLabelToScroll(vipDes, topLeft ,bottomRight, UIWidget.Pivot.TopLeft);  
        // Selects VIP id 1 at the start; if the list has no id 1, no row is highlighted and the
        // description is not filled.
        OnClickButton(1);
    }
    private void SetButton(string leftText , string centerText , string rightText ,float y, int id,string iconName,bool green)
    {
        scrollLabelButton[0].text = leftText;
        scrollLabelButton[1].text = centerText;
        scrollLabelButton[2].text = rightText;
        GameObject prefab = GameObject.Instantiate(scrollButton) as GameObject;
        LayerChecker.SetLayer(prefab, "UIScroll");
        prefab.transform.position = new Vector3(0, y, 0);
        // Each row sends OnClickButton with its id to this panel when clicked.
        UIButtonSendMessage uiButton = prefab.AddComponent<UIButtonSendMessage>();
        uiButton.trigger = UIButtonSendMessage.Trigger.OnClick;
        uiButton.target = gameObject;
        uiButton.SendParam = id;
        uiButton.functionName = "OnClickButton";
        // Swaps the sprite and tints the row green. initializeUI always passes false, so every row
        // keeps the template's look.
        if (green)
        {
            UIImageButton button = prefab.GetComponentInChildren<UIImageButton>();
            button.normalSprite = "flex_butt02";
            UIButtonColor uiButtoncolor = prefab.AddComponent<UIButtonColor>();
            uiButtoncolor.tweenTarget = button.target.gameObject;
            uiButtoncolor.defaultColor = Color.green;
            uiButtoncolor.pressed = Color.white;
            uiButtoncolor.hover = Color.white;
            UISprite buttonSprite = button.target;
            buttonSprite.spriteName = "flex_butt02";
            buttonSprite.color = Color.green;
        }

        buttons[id] = prefab.GetComponentInChildren<UIImageButton>();

        UIIcon buttonIcon = prefab.GetComponent<UIIcon>();
        // A null name hides the icon; initializeUI always passes null.
        if (iconName == null)
        {
            buttonIcon.enabled = false;
        }
        else
        {
            buttonIcon.enabled = true;
            buttonIcon.SetIcon(iconName);
        }
        scrollWindow.AddButton(prefab);
    }

    /// <summary>
    /// Resets every row to the normal sprite and then marks the clicked one; an id that matches no
    /// entry changes nothing.
    /// </summary>
    private void OnClickButton(int id)
    {
        foreach (VipData vip in vipList)
        {
            if (id == vip.id)
            {
                foreach (UIImageButton button in buttons.Values)
                {
                    button.normalSprite = "flex_butt01";
                    button.target.spriteName = "flex_butt01";
                }
                UIImageButton currbutton = buttons[id];
                currbutton.normalSprite = "flex_butt04";
                currbutton.target.spriteName = "flex_butt04";

                freshVipPrivilegeDes(vip);
                break;
            }
        }
    }

    public override void OnLeftTopButton()
    {
        Singleton<SoundManager>.Instance.PlaySE(SEId.BackPage, SoundManager.SEType.System);
        // Goes back to whichever panel was active before this one.
        Singleton<UIMainManager>.Instance.ChangePanelLoad(Singleton<UIMainManager>.Instance.PreviousState);
    }

    public override void OnRightTopButton()
    {
        Singleton<SoundManager>.Instance.PlaySE(SEId.MenuClose, SoundManager.SEType.System);
        // Closes straight to the main game.
        Singleton<UIMainManager>.Instance.ChangePanelLoad(UIActiveState.MainGame);
    }
}

/// <summary>
/// Keys for one VIP level. The id and the level are the same number, so id 3 gives desKey
/// "vipDesKey3" and iconKey "vip_3".
/// </summary>
class VipData
{
    public VipData(int id)
    {
        this.id = id;
        level = id;
        iconKey = "vip_" + id;
        desKey = "vipDesKey" + id;
    }

    public string iconKey { get;private set; }
    public string desKey { get; private set; }
    public int level { get; private set; }
    public int id { get; private set; }

    /// <summary>
    /// Level 0 has its own title key. Every other level shares one key, which freshVipPrivilegeDes
    /// formats with the level number.
    /// </summary>
    public string nameTitleKey()
    {
        if (id == 0)
        {
            return "vipNameKey0";
        }
        return "vipNameKey";
    }
}
