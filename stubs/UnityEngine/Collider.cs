// Stand-in of Unity's Collider (no engine here): a flag that NGUI's UICamera reads to hit an object.
namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled = true;
    }
}
