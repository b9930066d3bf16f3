// Stand-in for the unity-webview plugin (WebViewObject): not the plugin's code; keeps the view's state (page, margins, visibility), shows nothing.
using System;
using UnityEngine;

/// <summary>A web view that is never drawn; it remembers what it was told.</summary>
public class WebViewObject : MonoBehaviour
{
    /// <summary>The page last loaded, or null.</summary>
    public string Url { get; private set; }

    /// <summary>Margins in pixels: left, top, right, bottom.</summary>
    public int MarginLeft { get; private set; }
    public int MarginTop { get; private set; }
    public int MarginRight { get; private set; }
    public int MarginBottom { get; private set; }

    /// <summary>Whether the view would be shown.</summary>
    public bool Visible { get; private set; }

    /// <summary>Sets the view up; the callbacks are never called (no page runs here).</summary>
    public void Init(Action<string> cb, bool transparent, string ua, Action<string> err, Action<string> ld, bool enableWKWebView)
    {
    }

    public void SetVisibility(bool v) { Visible = v; }

    public void SetMargins(int left, int top, int right, int bottom)
    {
        MarginLeft = left;
        MarginTop = top;
        MarginRight = right;
        MarginBottom = bottom;
    }

    public void LoadURLWithData(string url) { Url = url; }
}
