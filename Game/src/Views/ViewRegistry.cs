/// <summary>
/// Registers every view (the prefabs the code loads) under its resource path; the start calls
/// RegisterAll once. A line a view.
/// </summary>
public static class ViewRegistry
{
    public static void RegisterAll()
    {
        UIMainManagerView.Register();
        MapPanelView.Register();
        MobModelView.Register();
        PetMenuView.Register();
        OrbShopPetButtonView.Register();
        UILabelView.Register();
        PopUpWindowView.Register();
        ScrollWindowView.Register();
        QuestRewardView.Register();
        PopUpTestView.Register();
        ItemInfoView.Register();
        PetBagView.Register();
        PetItemListView.Register();
        PlaceholderArt.Register();
        EventWindowView.Register();
        GuideMgrView.Register();
        RankingView.Register();
        VipPrivilegeView.Register();
    }
}
