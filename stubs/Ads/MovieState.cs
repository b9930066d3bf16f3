// Stand-in for the ads SDK's movie ad states (AdExtension.MovieState): not the SDK's code; a plain deterministic replacement.
namespace AdExtension
{
    /// <summary>States reported through AdInterstitial.OnMovieEvent.</summary>
    public enum MovieState
    {
        FINISH,
        CLOSE,
    }
}
