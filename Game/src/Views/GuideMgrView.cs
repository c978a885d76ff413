using UnityEngine;

/// <summary>
/// The new-player guide: GuideMgr with its own Camera and MainPanel, where the highlighted controls
/// are lifted; the skip Button; a hidden flash effect for each progress value, named by it; and the
/// hidden smithing talk window.
/// </summary>
public static class GuideMgrView
{
    /// <summary>Each step's progress values, from its start down to one above its floor.</summary>
    private static readonly int[,] bands = { { 7, 1 }, { 28, 21 }, { 47, 41 }, { 66, 61 }, { 87, 81 }, { 112, 101 }, { 128, 121 } };

    public static void Register()
    {
        Resources.Register(UIMainManager.GuidePath, Build);
    }

    private static GameObject Build()
    {
        GameObject root = new GameObject("GuideMgr");
        GuideMgr guide = root.AddComponent<GuideMgr>();
        GameObject camera = ViewUtil.Child(root, "Camera");
        camera.AddComponent<Camera>().depth = 1f;
        GameObject panel = ViewUtil.Child(camera, "MainPanel");
        ViewUtil.Button(panel, "Button", root, "curGuideExpOver").SetActive(false);
        for (int band = 0; band < bands.GetLength(0); band++)
        {
            for (int progress = bands[band, 0]; progress >= bands[band, 1]; progress--)
                ViewUtil.Child(panel, progress.ToString()).SetActive(false);
        }
        UIEventMessageWindow talk = EventWindowView.Window(panel, "SmithingMessageWindow");
        talk.gameObject.SetActive(false);
        ViewUtil.Set(guide, "smithingMessageWindow", talk);
        return root;
    }
}
