/// <summary>
/// An ad network that ManagerAds shows interstitials through.
/// </summary>
public interface IAdManager
{
    bool InterstitialIsReady();
    void ShowInterstitial();
}
