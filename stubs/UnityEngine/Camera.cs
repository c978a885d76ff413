// Stand-in of Unity's Camera (no engine here): a component holding its settings; nothing renders.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float depth;
        public int cullingMask = -1;
        public float orthographicSize = 1f;
    }
}
