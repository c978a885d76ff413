using UnityEngine;

/// <summary>
/// The panel of the MainGame state (the field's map panel). It holds nothing yet.
/// </summary>
public static class MapPanelView
{
    public static void Register()
    {
        Resources.Register(UIMainManager.PanelPath + UIActiveState.MainGame, Build);
    }

    private static GameObject Build()
    {
        return new GameObject("MapPanel");
    }
}
