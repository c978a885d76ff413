using UnityEngine;

/// <summary>The field's map panel: it shows how many favourite warp points the player can set, from its start and each time it is told of a change.</summary>
public class UIMapMainPanelManager : MonoBehaviour
{
    [SerializeField]
    private UILabel favoriteWarpPointLabel;

    void Start()
    {
        ChangeFavoriteWarpPoint();
    }

    /// <summary>Shows the number the server last gave (at login or after a purchase).</summary>
    public void ChangeFavoriteWarpPoint()
    {
        SystemTextManager text = (SystemTextManager)Singleton<LocalizeManager>.Instance.Get(LocalizeManager.LocalizeType.System);
        favoriteWarpPointLabel.text = string.Format(text.Get("MapPanelFavoriteWarpPoint"), UIMapServerManager.WarpPointNum);
    }
}
