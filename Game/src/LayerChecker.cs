using UnityEngine;

/// <summary>
/// Puts an object and everything under it on one render layer.
/// </summary>
public static class LayerChecker
{
    public static void SetLayer(GameObject target, string layerName)
    {
        SetLayer(target, LayerMask.NameToLayer(layerName));
    }

    public static void SetLayer(GameObject target, int layer)
    {
        target.layer = layer;
        foreach (Transform child in target.transform)
            SetLayer(child.gameObject, layer);
    }
}
