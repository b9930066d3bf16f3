// Stand-in for the ads SDK's banner/rectangle manager (AdManager): not the SDK's code; a plain deterministic replacement.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps which banner and rectangle slots show (by slot name). Nothing is drawn; every call is
/// printed through Debug.Log("[ad] ...").
/// </summary>
public class AdManager : AdExtension.Singleton<AdManager>
{
    private readonly List<string> showing = new List<string>();

    /// <summary>Slots showing now, in the order they were shown.</summary>
    public IEnumerable<string> Showing
    {
        get { return showing.ToArray(); }
    }

    public void Init()
    {
        Debug.Log("[ad] init");
    }

    public void BannerShow(string slot)
    {
        Show("banner", slot);
    }

    public void BannerHide(string slot)
    {
        Hide("banner", slot);
    }

    public void RectanShow(string slot)
    {
        Show("rectangle", slot);
    }

    public void RectangleHide(string slot)
    {
        Hide("rectangle", slot);
    }

    private void Show(string kind, string slot)
    {
        if (!showing.Contains(slot))
            showing.Add(slot);
        Debug.Log("[ad] " + kind + " show " + slot);
    }

    private void Hide(string kind, string slot)
    {
        showing.Remove(slot);
        Debug.Log("[ad] " + kind + " hide " + slot);
    }
}
