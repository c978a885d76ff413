// Stand-in of Unity's Shader (no engine here): a name; nothing is drawn.
namespace UnityEngine
{
    public class Shader : Object
    {
        public Shader()
        {
        }

        public Shader(string name)
        {
            this.name = name;
        }
    }
}
