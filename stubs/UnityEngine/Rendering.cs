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

    public class RenderTexture : Texture { }

    /// <summary>Keeps the floats set on it (textures and colours are never read back, so not kept).</summary>
    public class Material : Object
    {
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();

        public void SetFloat(string name, float value) { floats[name] = value; }

        public float GetFloat(string name) { return floats.TryGetValue(name, out var v) ? v : 0f; }

        public void SetTexture(string name, Texture value) { }

        public void SetColor(string name, Color value) { }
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
