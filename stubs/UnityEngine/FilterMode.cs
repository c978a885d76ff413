// Stand-in of Unity's FilterMode (no engine here).
namespace UnityEngine
{
    public enum FilterMode
    {
        Point,
        Bilinear,
        Trilinear,
    }
}
