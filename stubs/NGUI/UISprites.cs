// Stand-in for NGUI (UIBasicSprite, UISprite, UISpriteData, UI2DSprite): not NGUI's code; keeps the sprite name / sprite only (no atlas, nothing is drawn).
using UnityEngine;

/// <summary>Base of the sprite widgets.</summary>
public abstract class UIBasicSprite : UIWidget { }

/// <summary>An atlas entry; only its name.</summary>
public class UISpriteData
{
    public string name;
}

/// <summary>A sprite from an atlas, known by name.</summary>
public class UISprite : UIBasicSprite
{
    private string mSpriteName;

    public string spriteName { get { return mSpriteName; } set { mSpriteName = value; } }

    /// <summary>The atlas entry of the current sprite (there is no atlas: an entry named after spriteName).</summary>
    public UISpriteData GetAtlasSprite()
    {
        return new UISpriteData { name = mSpriteName };
    }
}

/// <summary>A widget showing a Unity sprite.</summary>
public class UI2DSprite : UIBasicSprite
{
    private Sprite mSprite;

    public Sprite sprite2D { get { return mSprite; } set { mSprite = value; } }
}
