// Stand-in of Unity's Mesh (no engine here): plain vertex data and one triangle list a submesh.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Mesh : Object
    {
        private List<int[]> submeshes = new List<int[]> { new int[0] };

        /// <summary>
        /// These fields hand out the arrays themselves, so editing an array read from them changes
        /// the mesh, whereas Unity's vertices, uv and colors getters and setters copy.
        /// </summary>
        public Vector3[] vertices = new Vector3[0];
        public Vector2[] uv = new Vector2[0];
        public Vector2[] uv2 = new Vector2[0];
        public Color[] colors = new Color[0];
        public BoneWeight[] boneWeights = new BoneWeight[0];
        public Matrix4x4[] bindposes = new Matrix4x4[0];

        public int vertexCount { get { return vertices.Length; } }

        public int subMeshCount
        {
            get { return submeshes.Count; }
            set
            {
                while (submeshes.Count < value)
                    submeshes.Add(new int[0]);
                if (submeshes.Count > value)
                    submeshes.RemoveRange(value, submeshes.Count - value);
            }
        }

        public int[] GetTriangles(int submesh)
        {
            return (int[])submeshes[submesh].Clone();
        }

        public void SetTriangles(int[] triangles, int submesh)
        {
            submeshes[submesh] = (int[])triangles.Clone();
        }

        public void Clear()
        {
            vertices = new Vector3[0];
            uv = new Vector2[0];
            uv2 = new Vector2[0];
            colors = new Color[0];
            boneWeights = new BoneWeight[0];
            submeshes = new List<int[]> { new int[0] };
        }

        protected override Object CloneAsset()
        {
            Mesh copy = (Mesh)base.CloneAsset();
            copy.submeshes = new List<int[]>(submeshes);
            return copy;
        }
    }
}
