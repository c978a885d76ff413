using UnityEngine;

/// <summary>
/// The start of the game: the host adds it to a new object, as Unity would load the first scene.
/// It creates the scene's managers and the player, connects to the server and logs in.
/// </summary>
public class GameBootstrap : MonoBehaviour
{
    /// <summary>The account file that the server stand-in loads; the host sets it before the start.</summary>
    public static string AccountPath;

    void Awake()
    {
        name = "GameBootstrap";
        // Core services: the managers, the UI root and its main panel.
        ViewRegistry.RegisterAll();
        gameObject.AddComponent<OptionManager>();
        gameObject.AddComponent<LocalizeManager>();
        gameObject.AddComponent<SoundManager>();
        gameObject.AddComponent<ResourceManager>();
        // The bundle all scenes share (the avatar textures), loaded once at the start.
        StartCoroutine(Singleton<ResourceManager>.Instance.LoadAssetBundle("CommonAssetBundle", AssetBundleManager.AssetReleaseType.Manual, loaded => { }));
        Instantiate(Resources.Load(UIMainManagerView.Path)).name = "UIMainManager";
        Singleton<UIMainManager>.Instance.ChangePanelLoad(UIActiveState.MainGame);

        // The server link: the engine, the player's data and the login.
        Toram.Client.Game game = new Toram.Client.Game();
        game.Connect(AccountPath);
        GameObject player = new GameObject("Player");
        player.AddComponent<PlayerDataManager>();
        player.AddComponent<PlayerAnimation>();
        // The player's model, which SkinMerge builds from the appearance the login brings.
        PlaceholderArt.Body(player);
        player.AddComponent<SkinMerge>();
        new GameObject("GameManager").AddComponent<GameManager>().Login(game);

        // The field pets: the manager registers itself and loads the pet tables when it starts.
        new GameObject("PetMobManager").AddComponent<PetMobManager>();

    }
}
