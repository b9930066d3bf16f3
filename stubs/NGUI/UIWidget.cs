// Stand-in for NGUI (UIRect, UIWidget): not NGUI's code; keeps the widget's colour, pivot and anchor offsets only (nothing is drawn).
using UnityEngine;

/// <summary>Base of the widgets; owns the anchors (only their pixel offsets are kept).</summary>
public abstract class UIRect : MonoBehaviour
{
    /// <summary>One side's anchor; only the pixel offset is kept.</summary>
    public class AnchorPoint
    {
        public int absolute;
    }

    public AnchorPoint topAnchor = new AnchorPoint();
    public AnchorPoint bottomAnchor = new AnchorPoint();
}

/// <summary>A widget: colour (alpha is color.a) and pivot.</summary>
public class UIWidget : UIRect
{
    /// <summary>NGUI's pivot points.</summary>
    public enum Pivot { Center }

    private Color mColor = Color.white;
    private Pivot mPivot = Pivot.Center;

    public Color color { get { return mColor; } set { mColor = value; } }

    /// <summary>The colour's alpha.</summary>
    public float alpha
    {
        get { return mColor.a; }
        set { mColor = new Color(mColor.r, mColor.g, mColor.b, value); }
    }

    public Pivot pivot { get { return mPivot; } set { mPivot = value; } }

    /// <summary>NGUI fits a box collider to the widget's size; widgets have no size here, so nothing changes.</summary>
    public void ResizeCollider() { }
}
