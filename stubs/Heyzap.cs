// Stand-in for the Heyzap ad SDK (Heyzap): there is no ad network. A fetched format is available
// at once; showing it prints a line and fires the events the SDK would, and uses it up.
using System.Collections.Generic;
using UnityEngine;

namespace Heyzap
{
    public static class HeyzapAds
    {
        public delegate void NetworkCallbackListener(string network, string callback);

        static NetworkCallbackListener networkListener;
        internal static readonly HashSet<string> fetched = new HashSet<string>();

        public static void SetNetworkCallbackListener(NetworkCallbackListener listener) => networkListener = listener;

        // A new start has nothing fetched yet.
        public static void Start(string publisherId, int options)
        {
            fetched.Clear();
            Debug.Log("Heyzap: started for publisher " + publisherId);
        }

        /// <summary>
        /// Empty here, and the stub's own lines print regardless, whereas the SDK call turns off
        /// its debug logging.
        /// </summary>
        public static void HideDebugLogs() { }

        public static void ShowMediationTestSuite() => Debug.Log("Heyzap: mediation test suite shown");

        internal static void Shown(string format)
        {
            Debug.Log("Heyzap: " + format + " shown");
            networkListener?.Invoke("heyzap", "show");
        }
    }

    // What the ad formats share: a display listener, and an ad that Fetch makes available.
    public abstract class HZAdFormat<TFormat>
    {
        public delegate void AdDisplayListener(string adState, string adTag);

        protected static AdDisplayListener listener;

        public static void SetDisplayListener(AdDisplayListener displayListener) => listener = displayListener;

        public static void Fetch()
        {
            HeyzapAds.fetched.Add(typeof(TFormat).Name);
            listener?.Invoke("available", "default");
        }

        public static bool IsAvailable() => HeyzapAds.fetched.Contains(typeof(TFormat).Name);

        protected static void ShowAd(string format, params string[] states)
        {
            if (!HeyzapAds.fetched.Remove(typeof(TFormat).Name))
            {
                listener?.Invoke("failed", "default");
                return;
            }
            HeyzapAds.Shown(format);
            foreach (var state in states)
                listener?.Invoke(state, "default");
        }
    }

    public class HZInterstitialAd : HZAdFormat<HZInterstitialAd>
    {
        public static void Show() => ShowAd("interstitial", "show", "hide");
    }

    public class HZVideoAd : HZAdFormat<HZVideoAd>
    {
        public static void Show() => ShowAd("video interstitial", "show", "hide");
    }

    public class HZIncentivizedAd : HZAdFormat<HZIncentivizedAd>
    {
        public static void Show() => ShowAd("rewarded video", "show", "incentivized_result_complete", "hide");
    }

    public class HZBannerShowOptions
    {
        public const string POSITION_TOP = "top";

        public string Position;
    }

    public class HZBannerAd : HZAdFormat<HZBannerAd>
    {
        public static void ShowWithOptions(HZBannerShowOptions options)
        {
            Debug.Log("Heyzap: banner shown at the " + options.Position);
            listener?.Invoke("loaded", "default");
        }

        public static bool GetCurrentBannerDimensions(out Rect banner)
        {
            // Fixed at 320 by 50 at the origin whether or not a banner is showing, whereas the SDK
            // reports the current banner's dimensions.
            banner = new Rect(0, 0, 320, 50);
            return true;
        }

        public static void Hide() => Debug.Log("Heyzap: banner hidden");

        public static void Destroy() => Debug.Log("Heyzap: banner destroyed");
    }

    public static class HZDemographics
    {
        public static void SetUserLocation(float latitude, float longitude, float horizAcc, float vertAcc, float alt, double timestamp) =>
            Debug.Log("Heyzap: location " + latitude + ", " + longitude);
    }
}
