// Stand-in for NGUI (UITweener, TweenAlpha, TweenColor, TweenPosition): not NGUI's code; linear tweens that run over game time.
using UnityEngine;

/// <summary>
/// A tween from `from` to `to` over `duration` seconds of game time. While enabled (on an active object) each
/// frame's Update moves the factor by Time.deltaTime / duration toward 1 (forward) or 0 (reverse) and applies the
/// value; at the end it applies the end value and disables itself. As in NGUI, a tween that is enabled (a fresh
/// AddComponent is) plays by itself; one that only code starts must be disabled when the scene is built.
/// </summary>
public abstract class UITweener : MonoBehaviour
{
    // Float sums of 1/60 can fall just short of the end; within this the tween counts as arrived.
    private const double EndTolerance = 1e-4;

    public float duration = 1f;

    private double mFactor;
    private bool mForward = true;

    /// <summary>Enables the tween playing toward `to`; the factor continues from where it is.</summary>
    public void PlayForward() { Play(true); }

    /// <summary>Enables the tween playing toward `from`; the factor continues from where it is.</summary>
    public void PlayReverse() { Play(false); }

    /// <summary>Puts the factor at the start of the current direction (0 forward, 1 reverse) and applies it.</summary>
    public void ResetToBeginning()
    {
        mFactor = mForward ? 0.0 : 1.0;
        Sample((float)mFactor);
    }

    private void Play(bool forward)
    {
        mForward = forward;
        enabled = true;
        Sample((float)mFactor);
    }

    private void Update()
    {
        double step = duration > 0f ? Time.deltaTime / (double)duration : 1.0;
        mFactor += mForward ? step : -step;
        bool done = mForward ? mFactor >= 1.0 - EndTolerance : mFactor <= EndTolerance;
        if (done)
        {
            mFactor = mForward ? 1.0 : 0.0;
            Sample((float)mFactor);
            enabled = false;
        }
        else
        {
            Sample((float)mFactor);
        }
    }

    /// <summary>Applies the value at factor f (0 = from, 1 = to).</summary>
    protected abstract void Sample(float f);

    protected static float Lerp(float a, float b, float f) { return a + (b - a) * f; }
}

/// <summary>Tweens the alpha of the UIWidget on the same object, else of its SpriteRenderer's colour.</summary>
public class TweenAlpha : UITweener
{
    public float from = 1f;
    public float to = 1f;

    protected override void Sample(float f)
    {
        float a = Lerp(from, to, f);
        UIWidget widget = GetComponent<UIWidget>();
        if (widget != null) { widget.alpha = a; return; }
        SpriteRenderer sr = GetComponent<SpriteRenderer>();
        if (sr != null) { Color c = sr.color; sr.color = new Color(c.r, c.g, c.b, a); }
    }
}

/// <summary>Tweens the colour of the UIWidget on the same object, else of its SpriteRenderer.</summary>
public class TweenColor : UITweener
{
    public Color from = Color.white;
    public Color to = Color.white;

    protected override void Sample(float f)
    {
        Color c = new Color(Lerp(from.r, to.r, f), Lerp(from.g, to.g, f), Lerp(from.b, to.b, f), Lerp(from.a, to.a, f));
        UIWidget widget = GetComponent<UIWidget>();
        if (widget != null) { widget.color = c; return; }
        SpriteRenderer sr = GetComponent<SpriteRenderer>();
        if (sr != null) sr.color = c;
    }
}

/// <summary>Tweens transform.localPosition.</summary>
public class TweenPosition : UITweener
{
    public Vector3 from;
    public Vector3 to;

    protected override void Sample(float f)
    {
        transform.localPosition = new Vector3(Lerp(from.x, to.x, f), Lerp(from.y, to.y, f), Lerp(from.z, to.z, f));
    }
}
