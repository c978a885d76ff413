// Stand-in of Unity's BoneWeight (no engine here): up to four bones and their weights for a vertex.
namespace UnityEngine
{
    public struct BoneWeight
    {
        public int boneIndex0;
        public int boneIndex1;
        public int boneIndex2;
        public int boneIndex3;
        public float weight0;
        public float weight1;
        public float weight2;
        public float weight3;
    }
}
