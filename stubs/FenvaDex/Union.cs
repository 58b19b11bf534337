// Stand-in for the ad SDK (FenvaDex.Union): ads are not rebuilt. Only the members the game calls. The SDK hands
// the listener a loaded reward video at once (OnRewardVideoAdLoad, then OnRewardVideoCached); it shows and
// downloads nothing.
namespace FenvaDex.Union
{
    public enum AdOrientation { Vertical, Horizontal }

    public static class SDK
    {
        public static AdNative CreateAdNative() => new AdNative();
    }

    public sealed class AdNative
    {
        /// <summary>
        /// The slot's settings are ignored and both callbacks run inside this call, before it
        /// returns, and OnError is never called. A load from the real SDK goes over the network, so
        /// its callbacks come later and it can fail.
        /// </summary>
        public void LoadRewardVideoAd(AdSlot adSlot, IRewardVideoAdListener listener)
        {
            listener.OnRewardVideoAdLoad(new RewardVideoAd());
            listener.OnRewardVideoCached();
        }
    }

    public sealed class AdSlot
    {
        public string CodeId, UserID, MediaExtra, RewardName;
        public bool SupportDeepLink;
        public int Width, Height, RewardAmount;
        public AdOrientation Orientation;

        public sealed class Builder
        {
            readonly AdSlot slot = new AdSlot();
            public Builder SetCodeId(string id) { slot.CodeId = id; return this; }
            public Builder SetSupportDeepLink(bool support) { slot.SupportDeepLink = support; return this; }
            public Builder SetImageAcceptedSize(int width, int height) { slot.Width = width; slot.Height = height; return this; }
            public Builder SetRewardName(string name) { slot.RewardName = name; return this; }
            public Builder SetRewardAmount(int amount) { slot.RewardAmount = amount; return this; }
            public Builder SetUserID(string id) { slot.UserID = id; return this; }
            public Builder SetMediaExtra(string extra) { slot.MediaExtra = extra; return this; }
            public Builder SetOrientation(AdOrientation orientation) { slot.Orientation = orientation; return this; }
            public AdSlot Build() => slot;
        }
    }

    public sealed class RewardVideoAd
    {
        IRewardAdInteractionListener interactionListener;
        IAppDownloadListener downloadListener;
        public bool IsDownloaded { get; set; }
        public void SetRewardAdInteractionListener(IRewardAdInteractionListener listener) => interactionListener = listener;
        public void SetDownloadListener(IAppDownloadListener listener) => downloadListener = listener;
    }

    public sealed class ExpressRewardVideoAd { }

    public interface IRewardVideoAdListener
    {
        void OnError(int code, string message);
        void OnRewardVideoAdLoad(RewardVideoAd ad);
        void OnExpressRewardVideoAdLoad(ExpressRewardVideoAd ad);
        void OnRewardVideoCached();
    }

    public interface IRewardAdInteractionListener
    {
        void OnAdShow();
        void OnAdVideoBarClick();
        void OnAdClose();
        void OnVideoComplete();
        void OnVideoError();
        void OnRewardVerify(bool rewardVerify, int rewardAmount, string rewardName);
    }

    public interface IAppDownloadListener
    {
        void OnIdle();
        void OnDownloadActive(long totalBytes, long currBytes, string fileName, string appName);
        void OnDownloadPaused(long totalBytes, long currBytes, string fileName, string appName);
        void OnDownloadFailed(long totalBytes, long currBytes, string fileName, string appName);
        void OnDownloadFinished(long totalBytes, string fileName, string appName);
        void OnInstalled(string fileName, string appName);
    }

    public interface IDislikeInteractionListener { }

    /// <summary>Passed to Java by AdDislike; there is no Java VM here.</summary>
    public sealed class DislikeInteractionCallback
    {
        public DislikeInteractionCallback(IDislikeInteractionListener listener) { }
    }
}
