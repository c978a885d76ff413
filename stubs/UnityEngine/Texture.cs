// Stand-in of Unity's Texture (no engine here): a name and a size; there are no pixels to draw.
namespace UnityEngine
{
    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
        public FilterMode filterMode { get; set; }
    }
}
