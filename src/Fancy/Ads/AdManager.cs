/*
 * Shared ad enums for loading state, show result and ad format, plus a callback that reports
 * whether initialisation succeeded.
 */
namespace Fancy.Ads
{
    public enum AdLoadingState
    {
        Idle,
        Loading,
        Loaded,
    }

    public enum AdResult
    {
        Finished,
        Skipped,
        Failed,
    }

    public enum AdType
    {
        RewardVideo,
        Banner,
        Splash,
        Interstitial,
        FullScreenVideo,
    }

    public delegate void InitCompleteHandler(bool success);
}
