// Stand-in of Unity's SkinnedMeshRenderer (no engine here): its mesh, bones and bounds; nothing is
// drawn.
namespace UnityEngine
{
    public class SkinnedMeshRenderer : Renderer
    {
        public Mesh sharedMesh;
        public Transform[] bones = new Transform[0];
        public Transform rootBone;
        public Bounds localBounds;
    }
}
