using UnityEngine;

/// <summary>
/// The loading marker a screen shows while it waits (for a reply, a model); the caller destroys
/// it when the wait is over.
/// </summary>
public static class UILoadingBar
{
    public static GameObject GetLoadingModel(Transform parent, bool show)
    {
        GameObject loading = new GameObject("LoadingModel");
        loading.transform.SetParent(parent, false);
        loading.SetActive(show);
        return loading;
    }
}
