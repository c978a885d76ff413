// Stand-in of Unity's Renderer (no engine here): its materials; nothing is drawn. As in Unity,
// reading materials gives this renderer its own copies of the shared ones (a new one for an empty
// slot), which then become its shared materials.
namespace UnityEngine
{
    public class Renderer : Component
    {
        public bool enabled = true;
        public Material[] sharedMaterials = new Material[0];
        private bool ownMaterials;

        public Material sharedMaterial
        {
            get { return sharedMaterials.Length > 0 ? sharedMaterials[0] : null; }
            set { sharedMaterials = new[] { value }; }
        }

        public Material[] materials
        {
            get
            {
                if (!ownMaterials)
                {
                    for (int i = 0; i < sharedMaterials.Length; i++)
                        sharedMaterials[i] = sharedMaterials[i] == null ? new Material((Shader)null) : new Material(sharedMaterials[i]);
                    ownMaterials = true;
                }
                return (Material[])sharedMaterials.Clone();
            }
            set
            {
                sharedMaterials = (Material[])value.Clone();
                ownMaterials = false;
            }
        }

        public Material material
        {
            get { return materials.Length > 0 ? materials[0] : null; }
            set { materials = new[] { value }; }
        }
    }
}
