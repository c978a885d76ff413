/// <summary>
/// The cache's kinds of keeping; ResourceManager keeps the cache itself.
/// </summary>
public static class CacheObjectManager
{
    public enum CacheType
    {
        FewSeconds,
        Manual,
        PriorityHigh,
    }
}
