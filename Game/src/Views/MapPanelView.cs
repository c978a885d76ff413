using UnityEngine;

/// <summary>
/// The panel of the MainGame state (the field's map panel), with the favourite warp point count.
/// </summary>
public static class MapPanelView
{
    public static void Register()
    {
        Resources.Register(UIMainManager.PanelPath + UIActiveState.MainGame, Build);
    }

    private static GameObject Build()
    {
        GameObject panel = new GameObject("MapPanel");
        ViewUtil.Set(panel.AddComponent<UIMapMainPanelManager>(), "favoriteWarpPointLabel", ViewUtil.Child(panel, "FavoriteWarpPoint").AddComponent<UILabel>());
        return panel;
    }
}
