// Stand-in of Unity's Material (no engine here): a shader and named properties (textures, colours,
// numbers); nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
        private Dictionary<string, object> properties = new Dictionary<string, object>();

        public Shader shader;

        public Material(Shader shader)
        {
            this.shader = shader;
        }

        public Material(Material source)
        {
            shader = source.shader;
            name = source.name;
            properties = new Dictionary<string, object>(source.properties);
        }

        public Texture mainTexture
        {
            get { return GetTexture("_MainTex"); }
            set { SetTexture("_MainTex", value); }
        }

        public Color color
        {
            get { return GetColor("_Color"); }
            set { SetColor("_Color", value); }
        }

        /// <summary>
        /// True only for names that were set on this material or copied from a source material,
        /// whereas Unity answers from the properties its shader declares, set or not.
        /// </summary>
        public bool HasProperty(string propertyName) { return properties.ContainsKey(propertyName); }
        public void SetTexture(string propertyName, Texture value) { properties[propertyName] = value; }
        public Texture GetTexture(string propertyName) { object v; return properties.TryGetValue(propertyName, out v) ? v as Texture : null; }
        public void SetColor(string propertyName, Color value) { properties[propertyName] = value; }
        public Color GetColor(string propertyName) { object v; return properties.TryGetValue(propertyName, out v) && v is Color ? (Color)v : Color.clear; }
        public void SetInt(string propertyName, int value) { properties[propertyName] = value; }
        public int GetInt(string propertyName) { object v; return properties.TryGetValue(propertyName, out v) && v is int ? (int)v : 0; }

        protected override Object CloneAsset()
        {
            Material copy = (Material)base.CloneAsset();
            copy.properties = new Dictionary<string, object>(properties);
            return copy;
        }
    }
}
