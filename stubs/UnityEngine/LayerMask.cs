// Stand-in of Unity's LayerMask (no engine here): a fixed table of the layer names the game uses.
namespace UnityEngine
{
    public struct LayerMask
    {
        private static readonly string[] names =
        {
            "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI",
            null, null, "Player", "OtherPlayer", "CacheObject", "ClippingLayer", "UI3DCamera", "UIScroll",
        };

        public static int NameToLayer(string layerName)
        {
            return System.Array.IndexOf(names, layerName);
        }
    }
}
