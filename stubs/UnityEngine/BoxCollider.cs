// Stand-in of Unity's BoxCollider (no engine here): its box, no physics.
namespace UnityEngine
{
    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;
        public Vector3 center = Vector3.zero;
    }
}
