// Stand-in for the maker's shared library, Color helper (the Color.SetColor extension): a small working replacement written from its callers.
using UnityEngine;

public static class ColorExtension
{
    /// <summary>The colour with its alpha set to <paramref name="alpha"/>.</summary>
    public static Color SetColor(this Color color, float alpha)
    {
        return new Color(color.r, color.g, color.b, alpha);
    }
}
