/// <summary>
/// Base of the menu screens: the left top button returns to the screen before, the right one
/// closes the menu back to the game.
/// </summary>
public class UIBaseMenuPanel : UIBasePanel
{
    public override void OnLeftTopButton()
    {
        Singleton<SoundManager>.Instance.PlaySE(SEId.BackPage, SoundManager.SEType.System);
        Singleton<UIMainManager>.Instance.ChangePanelLoad(Singleton<UIMainManager>.Instance.PreviousState);
    }

    public override void OnRightTopButton()
    {
        Singleton<SoundManager>.Instance.PlaySE(SEId.MenuClose, SoundManager.SEType.System);
        Singleton<UIMainManager>.Instance.ChangePanelLoad(UIActiveState.MainGame);
    }
}
