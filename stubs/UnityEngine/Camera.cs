// Stand-in of Unity's Camera (no engine here): a component holding its settings; nothing renders.
// There is no screen either: a screen point is the point seen from the camera's centre, in units of
// its orthographic half-height (z kept as the depth), so the two conversions undo each other.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float depth;
        public int cullingMask = -1;
        public float orthographicSize = 1f;

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 p = transform.InverseTransformPoint(position);
            return new Vector3(p.x / orthographicSize, p.y / orthographicSize, p.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return transform.TransformPoint(new Vector3(position.x * orthographicSize, position.y * orthographicSize, position.z));
        }
    }
}
