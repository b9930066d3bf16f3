// Stand-in for the ads SDK's interstitial and reward-movie wrapper (AdInterstitial): not the SDK's code; a plain deterministic replacement.
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Interstitials are counted and printed, not drawn. A reward movie is always loaded; MovieShow
/// "plays" it for a few seconds of game time (3 s) and then raises OnMovieEvent with FINISH.
/// </summary>
public class AdInterstitial : AdExtension.Singleton<AdInterstitial>
{
    // Game time a reward movie plays before it ends.
    private const float MovieSeconds = 3f;

    /// <summary>Set before the app is left on purpose: the next InterstitialShow is skipped, and clears it.</summary>
    public static bool IsExclusion { get; set; }

    /// <summary>True while a reward movie is loaded and ready to play.</summary>
    public static bool IsMovie { get; private set; }

    /// <summary>Raised when a reward movie ends: (movie type, state, log).</summary>
    public static event Action<string, AdExtension.MovieState, object> OnMovieEvent;

    /// <summary>Interstitials shown by this object (InterstitialShow and StageSelectAdShow).</summary>
    public int InterstitialCount { get; private set; }

    private Coroutine playing;

    // A new ad object starts a fresh run of the SDK: nothing excluded, a movie loaded, no listeners.
    private void Awake()
    {
        IsExclusion = false;
        OnMovieEvent = null;
        InterstitialCount = 0;
        playing = null;
        LoadMovie();
    }

    public void InterstitialShow()
    {
        if (IsExclusion)
        {
            IsExclusion = false;
            Debug.Log("[ad] interstitial skipped (exclusion)");
            return;
        }
        InterstitialCount++;
        Debug.Log("[ad] interstitial show");
    }

    public void StageSelectAdShow()
    {
        InterstitialCount++;
        Debug.Log("[ad] interstitial show (stage select)");
    }

    public void MovieShow()
    {
        if (!IsMovie)
        {
            Debug.Log("[ad] movie show: no movie loaded");
            return;
        }
        IsMovie = false;
        Debug.Log("[ad] movie show");
        playing = StartCoroutine(PlayMovie());
    }

    /// <summary>
    /// Drops the loaded (or playing) movie and the listeners left by an earlier scene, then loads
    /// a fresh movie for the scene that called it.
    /// </summary>
    public void MovieDispose()
    {
        if (playing != null)
        {
            StopCoroutine(playing);
            playing = null;
        }
        OnMovieEvent = null;
        IsMovie = false;
        Debug.Log("[ad] movie dispose");
        LoadMovie();
    }

    private void LoadMovie()
    {
        IsMovie = true;
        Debug.Log("[ad] movie loaded");
    }

    private IEnumerator PlayMovie()
    {
        yield return new WaitForSeconds(MovieSeconds);
        playing = null;
        Debug.Log("[ad] movie finish");
        Action<string, AdExtension.MovieState, object> handler = OnMovieEvent;
        LoadMovie();
        if (handler != null)
            handler("reward", AdExtension.MovieState.FINISH, null);
    }
}
