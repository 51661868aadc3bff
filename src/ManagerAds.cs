/*
 * Keeps one ad coordinator alive across scenes, turns on the ad network components named in
 * AdManagers, and routes interstitial and rewarded requests to them. Interstitials go to the first
 * listed component through IAdManager, while rewarded videos go through ManagerHeyZap and report
 * back via a callback.
 */
using UnityEngine;

public class ManagerAds : MonoBehaviour
{
    static ManagerAds instance;

    [HeaderAttribute("INTERSTITIAL SETTINGS")]
	[Space]
	[SerializeField][Tooltip("Value from server takes precedence")] bool enableInterstitial;
	public int startShowAdsAtLevel;
	[SerializeField] bool enableInterstitialVideoAds;
	[SerializeField] int videoAdsEvery;
	int interstitialShowed;

    [HeaderAttribute("BANNER SETTINGS")]
    [SerializeField] bool enableBanner;

    [HeaderAttribute("REWARDED VIDEO SETTINGS")]
    [SerializeField] bool enableRewardedVideo;

    [HeaderAttribute("ADS NETWORKS")]
    [Space]
	[SerializeField] string[] AdManagers;
	ManagerHeyZap.OnVideoHide currentCallback;

    public delegate void RewardedAdsCallbackListener();

    public static ManagerAds Instance
    {
        get
        {
            return instance;
        }
    }

	public bool EnableInterstitial
	{
		get
		{
			return enableInterstitial;
		}
	}

	public bool EnableInterstitialVideoAds
	{
		get 
		{
			return enableInterstitialVideoAds;
		}
	}

	public int InterstitialShowed {
		get {
			return interstitialShowed;
		}
		set {
			interstitialShowed = value;
		}
	}

    public bool EnableBanner
    {
        get
        {
            return enableBanner;
        }
    }

    public bool EnableRewardedVideo
    {
        get
        {
            return enableRewardedVideo;
        }
    }

    void Awake()
    {
        if (instance == null)
		{
            instance = this;
		}
        else if (instance != this)
        {
            // Any later copy destroys itself and skips DontDestroyOnLoad, so Instance keeps the
            // first.
            Destroy(gameObject);
            return;
        }
        DontDestroyOnLoad(gameObject);
    }

    void Start()
    {
        // A stored NoAds value of 1 turns interstitials off for this run, whatever the inspector
        // set.
        if (PlayerPrefs.GetInt("NoAds") == 1)	
		{
            enableInterstitial = false;
		}
			
        for (int i = 0; i < AdManagers.Length; i++)
        {
            // Components are looked up by type name; each name must match a component on this
            // object, since the result is cast and enabled directly.
            var manager = (Behaviour)GetComponent(AdManagers[i]);
            manager.enabled = true;
        }
    }

    public void ShowInterstitial(int currentLevel)
    {
        if (enableInterstitial)
		{
			// Zero means no level threshold; with a threshold of 5, level 4 shows nothing and
			// level 5 can show an ad if the network has one ready.
			if (startShowAdsAtLevel == 0 || currentLevel >= startShowAdsAtLevel)
				{
				Debug.Log("Advertisement Manager : ShowAds");
				IAdManager adManager = GetComponent(AdManagers[0]) as IAdManager;

				if (adManager != null)
				{
					if (adManager.InterstitialIsReady())
						adManager.ShowInterstitial();
				}
				else
					Debug.Log("Advertisement Manager : Manager is null");
			}
		}			
    }

    public void ShowRewardedAds(RewardedAdsCallbackListener callback)
    {
        // When rewarded video is disabled the callback is never called, so no reward is granted.
        if (enableRewardedVideo)
        {
            currentCallback = new ManagerHeyZap.OnVideoHide(callback.Invoke);
            ManagerHeyZap.Instance.onVideoHide = currentCallback;
            ManagerHeyZap.Instance.ShowRewardedAds();
        }
    }

    public bool IsRewardedAdReady()
    {
        // Readiness is asked of HeyZap directly and does not check enableRewardedVideo.
        return Heyzap.HZIncentivizedAd.IsAvailable();
    }
}
