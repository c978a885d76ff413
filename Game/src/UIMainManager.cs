using UnityEngine;

/// <summary>
/// The UI root. Its main panel holds the open screen (at most one panel a state, loaded from the
/// view registered at PanelPath + the state's name), the two top buttons, whose clicks go to the
/// open panel (back to MainGame from a state with no screen), the shop button and the chat
/// window. It runs the new-player guide, which the highlighted controls' taps move on.
/// </summary>
public class UIMainManager : Singleton<UIMainManager>
{
    public enum UIElicitFlag
    {
        Non,
        InputFadeOut,
        Shop,
    }

    public enum UISystemLockFlag
    {
        TutorialLock,
    }

    public const string PanelPath = "UI/Panel/";

    /// <summary>The view of the new-player guide.</summary>
    public const string GuidePath = "UI/GuideMgr";

    [SerializeField]
    private Transform mainPanel;

    [SerializeField]
    private UISprite leftTopButton;

    [SerializeField]
    private UISprite rightTopButton;

    public UIChatWindow chatWindow;

    private GuideMgr guide;

    public UIActiveState ActiveState { get; private set; }

    public UIActiveState PreviousState { get; private set; }

    /// <summary>The open panel's object; null when the state has no panel.</summary>
    public GameObject ActiveManager { get; private set; }

    /// <summary>How the open screen last brought the main UI in (its parts slide; nothing is drawn here).</summary>
    public UIElicitFlag ElicitFlag { get; private set; }

    public bool PlayerStatsClosed { get; private set; }

    /// <summary>
    /// Closes the open panel and opens the one of state. A state whose screen is not in the
    /// project (the orb shop, the player menu ...) changes the state and opens no panel.
    /// </summary>
    public void ChangePanelLoad(UIActiveState state)
    {
        if (ActiveManager != null)
            Destroy(ActiveManager);
        PreviousState = ActiveState;
        ActiveState = state;
        GameObject view = Resources.Load(PanelPath + state) as GameObject;
        ActiveManager = view != null ? (GameObject)Instantiate(view, mainPanel) : null;
    }

    public void SetLeftTopButtonType(UITopButtonBase.ActionSystemType type)
    {
        leftTopButton.spriteName = type.ToString();
    }

    public void SetRightTopButtonType(UITopButtonBase.ActionSystemType type)
    {
        rightTopButton.spriteName = type.ToString();
    }

    public void ElicitMainUI(UIElicitFlag flag, int frames)
    {
        ElicitFlag = flag;
    }

    public void PlayerStatsClose(bool close)
    {
        PlayerStatsClosed = close;
    }

    /// <summary>The tutorial lock holds while the new-player guide runs.</summary>
    public bool CheckSystemLock(UISystemLockFlag flag)
    {
        return flag == UISystemLockFlag.TutorialLock && guideIsPlaying();
    }

    /// <summary>Opens the orb shop (its screen is not in the project) at a page and item.</summary>
    public void OpenOrbShop(int page, int itemId, bool back)
    {
        ChangePanelLoad(UIActiveState.OrbBuyMenu);
    }

    void OnLeftTopButton()
    {
        UIBasePanel panel = ActiveManager != null ? ActiveManager.GetComponent<UIBasePanel>() : null;
        if (panel != null)
            panel.OnLeftTopButton();
        else if (ActiveManager == null)
            ChangePanelLoad(UIActiveState.MainGame);
        if (guideIsPlaying())
            notifyGuideMove();
    }

    void OnRightTopButton()
    {
        UIBasePanel panel = ActiveManager != null ? ActiveManager.GetComponent<UIBasePanel>() : null;
        if (panel != null)
            panel.OnRightTopButton();
        else if (ActiveManager == null)
            ChangePanelLoad(UIActiveState.MainGame);
        if (guideIsPlaying())
            notifyGuideMove();
    }

    void OnShopButton()
    {
        ChangePanelLoad(UIActiveState.OrbBuyMenu);
        if (guideIsPlaying())
            notifyGuideMove();
    }

    /// <summary>Makes the new-player guide and starts it; its first step waits for the MainGame screen.</summary>
    public void StartGuide()
    {
        GameObject view = (GameObject)Instantiate(Resources.Load(GuidePath));
        view.name = "GuideMgr";
        guide = view.GetComponent<GuideMgr>();
        guide.guideTrigger();
    }

    // The guide calls forward to the running GuideMgr.
    public bool guideIsPlaying()
    {
        return guide != null;
    }

    public void notifyGuideMove()
    {
        guide.clickCallBack();
    }

    public GuideMgr.GUIDE_STEP getCurGuideProgress()
    {
        return guide.curGuideProgress();
    }

    public void setGuideHighLightObj(GameObject target)
    {
        guide.setHighLightObj(target);
    }

    /// <summary>The guide has ended: its view goes, no guide plays and the screen goes back to MainGame.</summary>
    public void clearGuide()
    {
        Destroy(guide.gameObject);
        guide = null;
        if (ActiveState != UIActiveState.MainGame)
            ChangePanelLoad(UIActiveState.MainGame);
    }
}
