using UnityEngine;

/// <summary>
/// Caches the mob models (pets) that a manager loaded in its ResourceManager, where
/// GetCacheObject hands out their copies.
/// </summary>
public class MobModelCacheManager
{
    private readonly ResourceManager resourceManager;

    public MobModelCacheManager(ResourceManager resourceManager)
    {
        this.resourceManager = resourceManager;
    }

    public void AddCache(Object model, string fileName, CacheObjectFlag flag, CacheObjectManager.CacheType cacheType, string tag)
    {
        resourceManager.AddCache(model, fileName, flag, cacheType, tag);
    }
}
