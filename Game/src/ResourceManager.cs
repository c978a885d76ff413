using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// The asset bundles and the object cache. A bundle is a folder of the data folder: its assets
/// are the views registered at BUNDLE/NAME and the data files there (TextAssets). Art the project
/// does not have (models, textures, motions) comes back as a blank placeholder of its name with the
/// structure the code reads (PlaceholderArt), so every bundle loads. The cache keeps objects by name and hands out copies of the cloneable ones.
/// Nothing is released here, so the release and cache types and the tags are not used.
/// </summary>
public class ResourceManager : Singleton<ResourceManager>
{
    public enum DataState
    {
        None,
        Asset,
        Cache,
    }

    private readonly HashSet<string> bundles = new HashSet<string>();
    private readonly Dictionary<string, KeyValuePair<Object, CacheObjectFlag>> cache = new Dictionary<string, KeyValuePair<Object, CacheObjectFlag>>();

    public IEnumerator LoadAssetBundle(string assetPath, AssetBundleManager.AssetReleaseType releaseType, System.Action<bool> result)
    {
        bundles.Add(assetPath);
        result(true);
        yield break;
    }

    public bool ContainsAsset(string assetPath)
    {
        return bundles.Contains(assetPath);
    }

    public DataState ContainsAssetOrCache(string assetPath, string fileName)
    {
        if (ContainsCache(fileName))
            return DataState.Cache;
        return ContainsAsset(assetPath) ? DataState.Asset : DataState.None;
    }

    public Object GetAssetObject(string assetPath, string fileName, CacheObjectFlag flag, bool isCache, CacheObjectManager.CacheType cacheType)
    {
        return GetAssetObject(assetPath, fileName, flag, -1, isCache, cacheType);
    }

    /// <summary>
    /// The asset fileName of a loaded bundle (null when the bundle is not loaded). With isCache it
    /// is kept in the cache under fileName, and the caller gets what GetCacheObject gives on layer.
    /// </summary>
    public Object GetAssetObject(string assetPath, string fileName, CacheObjectFlag flag, int layer, bool isCache, CacheObjectManager.CacheType cacheType, string tag = null)
    {
        if (isCache && ContainsCache(fileName))
            return GetCacheObject(fileName, layer);
        if (!ContainsAsset(assetPath))
            return null;
        Object asset = Resources.Load(assetPath + "/" + fileName);
        if (asset == null)
            asset = PlaceholderArt.Build(assetPath, fileName);
        if (!isCache)
            return asset;
        AddCache(asset, fileName, flag, cacheType, tag);
        return GetCacheObject(fileName, layer);
    }

    public Object[] GetAssetObjects(string assetPath, string[] fileNames, CacheObjectFlag[] flags, int layer, bool isCache, CacheObjectManager.CacheType cacheType)
    {
        Object[] objects = new Object[fileNames.Length];
        for (int i = 0; i < fileNames.Length; i++)
            objects[i] = GetAssetObject(assetPath, fileNames[i], flags[i], layer, isCache, cacheType);
        return objects;
    }

    /// <summary>The data files of a loaded bundle (null when it is not loaded); a placeholder when it has none.</summary>
    public Object[] GetAssetAllObjects(string assetPath)
    {
        string folder = Path.Combine(Engine.DataPath, assetPath);
        if (!ContainsAsset(assetPath))
            return null;
        if (!Directory.Exists(folder))
            return new Object[] { PlaceholderArt.Build(assetPath, Path.GetFileName(assetPath)) };
        return System.Array.ConvertAll(Directory.GetFiles(folder), file => Resources.Load(assetPath + "/" + Path.GetFileNameWithoutExtension(file)));
    }

    public void AddCache(Object target, string fileName, CacheObjectFlag flag, CacheObjectManager.CacheType cacheType, string tag)
    {
        cache[fileName] = new KeyValuePair<Object, CacheObjectFlag>(target, flag);
    }

    public bool ContainsCache(string fileName)
    {
        KeyValuePair<Object, CacheObjectFlag> entry;
        return cache.TryGetValue(fileName, out entry) && entry.Key != null;
    }

    public Object GetCacheObject(string fileName)
    {
        return GetCacheObject(fileName, -1);
    }

    /// <summary>A new copy of a cloneable cached object (else the object itself), put on layer unless it is -1.</summary>
    public Object GetCacheObject(string fileName, int layer)
    {
        if (!ContainsCache(fileName))
            return null;
        KeyValuePair<Object, CacheObjectFlag> entry = cache[fileName];
        Object found = (entry.Value & CacheObjectFlag.Cloneable) != 0 ? Instantiate(entry.Key) : entry.Key;
        if (layer >= 0 && found is GameObject)
            LayerChecker.SetLayer((GameObject)found, layer);
        return found;
    }
}
