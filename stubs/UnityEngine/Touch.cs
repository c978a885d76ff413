// Stand-in of Unity's Touch (no engine here): one finger of the frame, as the host set it.
namespace UnityEngine
{
    public struct Touch
    {
        public int fingerId;
        public TouchPhase phase;
        public Vector2 position;
        public Vector2 deltaPosition;
    }
}
