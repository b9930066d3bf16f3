// Stand-in for the Unity engine (Renderer, SpriteRenderer, Sprite, Texture, RenderTexture, Material, Graphics, Gizmos): not Unity's code; nothing is drawn, state is kept.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class SpriteRenderer : Renderer
    {
        public Color color { get; set; } = Color.white;

        public Sprite sprite { get; set; }
    }

    /// <summary>A placeholder image: only its name (new Sprite { name = "x" }).</summary>
    public class Sprite : Object { }

    public class Texture : Object { }

    public class RenderTexture : Texture
    {
        public RenderTexture(int width, int height, int depth)
        {
            this.width = width;
            this.height = height;
        }

        public int width { get; }

        public int height { get; }
    }

    /// <summary>Keeps the values set on it.</summary>
    public class Material : Object
    {
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
        readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();

        public Material() { }

        public Material(Material source)
        {
            name = source.name;
            floats = new Dictionary<string, float>(source.floats);
            textures = new Dictionary<string, Texture>(source.textures);
            colors = new Dictionary<string, Color>(source.colors);
        }

        public void SetFloat(string name, float value) { floats[name] = value; }

        public float GetFloat(string name) { return floats.TryGetValue(name, out var v) ? v : 0f; }

        public void SetTexture(string name, Texture value) { textures[name] = value; }

        public Texture GetTexture(string name) { return textures.TryGetValue(name, out var v) ? v : null; }

        public void SetColor(string name, Color value) { colors[name] = value; }

        public Color GetColor(string name) { return colors.TryGetValue(name, out var v) ? v : default(Color); }
    }

    public static class Graphics
    {
        /// <summary>Draws nothing (no renderer here).</summary>
        public static void Blit(Texture source, RenderTexture dest, Material mat) { }
    }

    public static class Gizmos
    {
        /// <summary>Draws nothing.</summary>
        public static void DrawSphere(Vector3 center, float radius) { }

        /// <summary>Draws nothing.</summary>
        public static void DrawLine(Vector3 from, Vector3 to) { }
    }
}
