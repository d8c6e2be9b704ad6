// Stand-in for the Unity engine: materials, shaders and Graphics. Nothing is drawn; a material keeps the
// properties set on it.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Shader : Object
    {
        private Shader()
        {
        }
    }

    public class Material : Object
    {
        private readonly Dictionary<string, float> _floats = new Dictionary<string, float>();
        private readonly Dictionary<string, Texture> _textures = new Dictionary<string, Texture>();

        public Material(Shader shader)
        {
            this.shader = shader;
            Engine.RegisterAsset(this);
        }

        public Shader shader { get; set; }

        public Color color { get; set; } = Color.white;

        public Vector2 mainTextureOffset { get; set; }

        public void SetFloat(string name, float value)
        {
            _floats[name] = value;
        }

        public void SetTexture(string name, Texture value)
        {
            _textures[name] = value;
        }

        public Texture GetTexture(string name)
        {
            Texture value;
            return _textures.TryGetValue(name, out value) ? value : null;
        }
    }

    public static class Graphics
    {
        // Nothing is rendered, so there is nothing to copy.
        public static void Blit(Texture source, RenderTexture dest, Material mat)
        {
        }
    }
}
