/// <summary>
/// When a loaded asset bundle is released; ResourceManager loads the bundles.
/// </summary>
public static class AssetBundleManager
{
    public enum AssetReleaseType
    {
        FewSeconds,
        Manual,
    }
}
