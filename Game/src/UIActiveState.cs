/// <summary>
/// The screen the UI shows (UIMainManager.ActiveState); each state has at most one panel.
/// </summary>
public enum UIActiveState
{
    MainGame,
    PlayerMenu,
    ItemMenu,
    PetMenu,
    PetBagView,
    OrbBuyMenu,
    EventWindow,
    Ranking,
    VipPrivilege,
}
