/*
 * Wraps the Heyzap ad SDK as a singleton component that persists across scenes and implements
 * IAdManager. Awake keeps the first instance and destroys any later copy. Start then starts the
 * SDK with the inspector publisher ID, and for each ad kind that ManagerAds.Instance enables it
 * registers a display listener and fetches a first ad. Each Show method displays an ad and at once
 * fetches the next one, and the two interstitial variants also increment
 * ManagerAds.Instance.InterstitialShowed. A fully watched rewarded video is reported back through
 * the onVideoHide delegate.
 */
using UnityEngine;
using Heyzap;

public class ManagerHeyZap : MonoBehaviour, IAdManager 
{
    public delegate void OnVideoHide();

    /// <summary>
    /// Invoked by the rewarded-video listener when a video is fully watched, and called there
    /// directly, so a handler must be assigned before any rewarded ad completes.
    /// </summary>
    public OnVideoHide onVideoHide;

    /// <summary>
    /// Set by the first Awake, so Instance returns null if it is read before any ManagerHeyZap has
    /// awoken.
    /// </summary>
    private static ManagerHeyZap instance = null;
    ///
    /// TYPES
    private enum AdType
    {
        Interstitial,
        Video, 
        Incentivized,
        Banner
    }

    ///
    /// INSPECTORS
    ///
    [Header("Publisher Settings")]
    [SerializeField]
    private string publisherID;
    [SerializeField]
    private bool showDebugLogs;

    private string bannerPosition;

    public static ManagerHeyZap Instance 
    {
        get 
        {
            return instance;
        }
    }

    public void UpdateLocation(float latitude, float longitude, float horizAcc, float vertAcc, float alt, double timestamp)
    {
        HZDemographics.SetUserLocation(latitude, longitude, horizAcc, vertAcc, alt, timestamp);
    }

    void Awake()
    {
        
        // A duplicate, such as one created when a scene loads again, destroys its own GameObject
        // and returns early, so only the first instance reaches DontDestroyOnLoad.
        if (instance == null) 
        {
            instance = this;
        } 
        else if (instance != this) 
        {
            Destroy(gameObject);
            return;
        }

        DontDestroyOnLoad(gameObject);
    }

	// Use this for initialization
	void Start () 
    {

        // Logs only the "show" callback from each mediated network; other callback names are
        // ignored.
        HeyzapAds.NetworkCallbackListener networkCallbackListener = delegate(string network, string callback) {
            if (callback.Equals("show")) {
                Debug.Log("The network: " + network + " showed an ad");
            }
        };
        HeyzapAds.SetNetworkCallbackListener(networkCallbackListener);

        HeyzapAds.Start(publisherID, 0);

        if (!showDebugLogs)
            HeyzapAds.HideDebugLogs();

        // ManagerAds.Instance must already exist when Start runs, because every feature flag below
        // is read from it. The banner branch only records the top position and hooks listeners;
        // nothing is shown here.
        if (ManagerAds.Instance.EnableBanner)
        {
            bannerPosition = HZBannerShowOptions.POSITION_TOP;
            SetBannerListeners();
        }

        if (ManagerAds.Instance.EnableInterstitial)
        {
            SetInterstitialListeners();
            HZInterstitialAd.Fetch();
        }


        if (ManagerAds.Instance.EnableRewardedVideo)
        {
            SetRewardedVideoListeners();
            HZIncentivizedAd.Fetch();
        }
            


        if(ManagerAds.Instance.EnableInterstitialVideoAds)
        {
            SetVideoInterstitialListeners();
            HZVideoAd.Fetch();
        }

	}

    void SetVideoInterstitialListeners()
    {
        HZVideoAd.AdDisplayListener listener = delegate(string adState, string adTag) {
            if (adState.Equals("show")) {
            }
            if (adState.Equals("hide")) {
            }
            if (adState.Equals("click")) {
            }
            if (adState.Equals("failed")) {
            }
            if (adState.Equals("available")) {
            }
            if (adState.Equals("fetch_failed")) {
            }
            if (adState.Equals("audio_starting")) {
            }
            if (adState.Equals("audio_finished")) {
            }
        };
        HZVideoAd.SetDisplayListener(listener);

    }

    void SetRewardedVideoListeners()
    {
        HZIncentivizedAd.AdDisplayListener listener = delegate(string adState, string adTag) {
            // Only the complete result calls onVideoHide; the incomplete and hide states do
            // nothing, so a skipped video grants nothing.
            if (adState.Equals("incentivized_result_complete")) {
                onVideoHide();
                // The user has watched the entire video and should be given a reward.
            }
            if (adState.Equals("incentivized_result_incomplete")) {
            }
            if (adState.Equals("hide")) {
            }
        };
        HZIncentivizedAd.SetDisplayListener(listener);
    }

    private static void AddVideoReward()
    {
    }


    void SetInterstitialListeners()
    {
        HZInterstitialAd.AdDisplayListener listener = delegate(string adState, string adTag) {
            if (adState.Equals("show")) {
            }
            if (adState.Equals("hide")) {
            }
            if (adState.Equals("click")) {
            }
            if (adState.Equals("failed")) {
            }
            if (adState.Equals("available")) {
            }
            if (adState.Equals("fetch_failed")) {
            }
            if (adState.Equals("audio_starting")) {
            }
            if (adState.Equals("audio_finished")) {
            }
        };
        HZInterstitialAd.SetDisplayListener(listener);
    }

    void SetBannerListeners()
    {
        HZBannerAd.AdDisplayListener listener = delegate(string adState, string adTag) {
            if (adState.Equals("loaded")) {

                Rect rect = new Rect();
                HZBannerAd.GetCurrentBannerDimensions(out rect);
            }
            if (adState.Equals("error")) {
            }
            if (adState.Equals("click")) {
            }
        };
        HZBannerAd.SetDisplayListener(listener);
    }

    public void ShowMediationTest()
    {
        HeyzapAds.ShowMediationTestSuite();
    }

    /// <summary>
    /// Returns the GameObject's tag, or "default" when the tag is null or only whitespace.
    /// </summary>
    private string adTag()
    {
        if (this.tag == null || this.tag.Trim().Length == 0) 
        {
            return "default";
        }
        else 
        {
            return this.tag;
        }
    }


    /// <summary>
    /// Fetches right after Show so an ad is cached for the next call. The shown counter goes up on
    /// every call, whether or not an ad was available.
    /// </summary>
    public void ShowVideoInterstital()
    {
        HZVideoAd.Show();
        HZVideoAd.Fetch();
        ManagerAds.Instance.InterstitialShowed += 1;
    }

    public void ShowInterstitial()
    {
        HZInterstitialAd.Show();
        HZInterstitialAd.Fetch();
        ManagerAds.Instance.InterstitialShowed += 1;
    }

    /// <summary>
    /// Checks only the static interstitial cache; video interstitial availability is not part of
    /// this result.
    /// </summary>
    public bool InterstitialIsReady()
    {    
        return HZInterstitialAd.IsAvailable();
    }

    public void ShowRewardedAds()
    {
        // Does nothing when rewarded video is disabled or no incentivized ad is cached.
        if(ManagerAds.Instance.EnableRewardedVideo && HZIncentivizedAd.IsAvailable())
        {
            HZIncentivizedAd.Show();
            HZIncentivizedAd.Fetch();
        }
        
    }

    /// <summary>
    /// The parameter shadows the bannerPosition field set in Start, and only its Position is copied
    /// into a fresh options object.
    /// </summary>
    public void ShowBanner(HZBannerShowOptions bannerPosition)
    {
        HZBannerShowOptions showOptions = new HZBannerShowOptions();
        showOptions.Position = bannerPosition.Position;
        HZBannerAd.ShowWithOptions(showOptions);
    }

    public void HideBanner()
    {
        HZBannerAd.Hide();
    }

    public void DestroyBanner()
    {
        HZBannerAd.Destroy();
    }



}
