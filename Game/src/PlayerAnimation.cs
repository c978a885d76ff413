using UnityEngine;

/// <summary>
/// The player's motions, from the avatar motion bundles (Avatar/Motion/MotionN), which load when the
/// player starts. A motion is named by its number, whose hundreds are its bundle: "0" and "1" (the
/// plain idle by sex) in Motion0, "302" in Motion3.
/// </summary>
public class PlayerAnimation : MonoBehaviour
{
    private const string MotionPath = "Avatar/Motion/Motion";
    private const int MotionBundles = 11;

    void Start()
    {
        for (int i = 0; i < MotionBundles; i++)
            StartCoroutine(Singleton<ResourceManager>.Instance.LoadAssetBundle(MotionPath + i, AssetBundleManager.AssetReleaseType.Manual, loaded => { }));
    }

    public AnimationClip GetClip(string name)
    {
        return Singleton<ResourceManager>.Instance.GetAssetObject(MotionPath + int.Parse(name) / 100, name, CacheObjectFlag.None, false, CacheObjectManager.CacheType.Manual) as AnimationClip;
    }
}
