/*
 * Drives the built game scene through its popups and ad managers, then checks coin balances, move
 * counts and the lines the ad layer writes to the captured console. Each test rebuilds the scene
 * with Start or Build and then acts through popup openers, button clicks or direct ManagerAds and
 * ManagerHeyZap calls. It advances a frame wherever the scene must react before the assertions.
 */
using Heyzap;
using UnityEngine;
using Xunit;

public class AdsTests : SceneTest
{
    [Fact]
    public void VideoInTheGiftsPopupAddsGems()
    {
        Start();
        Open("GiftsPopupOpener");
        Click(Gifts + "VideoButton");
        // With PlayerPrefs cleared by Start, all 20 gems come from the video, matching the +20
        // label that the gifts popup shows for this button.
        Assert.Equal(20, Coins);
        Assert.Contains("Heyzap: rewarded video shown", log.ToString());
    }

    [Fact]
    public void OutOfMovesVideoGivesSevenMovesWithoutPaying()
    {
        Start(("PlayerCoin", 40));
        Open("OutOfMovesPopupOpener");
        Click(OutOfMoves + "VideoButton");
        // The balance stays at 40 while the moves text reads 7, so the video grants the same seven
        // moves the keep button sells, with no payment and one hint check on the board.
        Assert.Equal(40, Coins);
        Assert.Equal("7", Text("Board/UITop/MovesText"));
        Assert.Equal(1, GameObject.Find("Board").GetComponent<Board>().checkHintCall);
        Assert.Null(Scene.Find("Canvas/OutOfMovesPopup(Clone)"));
    }

    [Fact]
    public void RewardedVideoTurnedOffShowsAndGivesNothing()
    {
        Build();
        // The flag is set between Build and the first frame, so the manager starts with rewarded
        // video already off.
        Scene.Set(Scene.Find("Managers").GetComponent<ManagerAds>(), "enableRewardedVideo", false);
        Engine.Frame();
        Open("GiftsPopupOpener");
        Open("OutOfMovesPopupOpener");
        // Scene.Click returning false means the buttons are not interactable, not that a click did
        // nothing.
        Assert.False(Scene.Click(Gifts + "VideoButton"));
        Assert.False(Scene.Click(OutOfMoves + "VideoButton"));
        // The callback fails the test if it ever runs, so a direct ShowRewardedAds call pays
        // nothing either.
        ManagerAds.Instance.ShowRewardedAds(() => Assert.Fail("rewarded"));
        Assert.DoesNotContain("shown", log.ToString());
    }

    [Fact]
    public void OnlyTheLatestRewardCallbackIsRewarded()
    {
        Start();
        int first = 0, latest = 0;
        ManagerHeyZap.Instance.onVideoHide = () => { };
        HZIncentivizedAd.Show();
        ManagerAds.Instance.ShowRewardedAds(() => first++);
        HZIncentivizedAd.Fetch();
        ManagerAds.Instance.ShowRewardedAds(() => latest++);
        // Two reward callbacks are registered around a Show and a Fetch, and only the later one
        // runs, exactly once, so a newer registration replaces an earlier pending one.
        Assert.Equal((0, 1), (first, latest));
    }

    [Fact]
    public void InterstitialShowsFromTheStartLevel()
    {
        Start();
        // Level 4 shows nothing and level 5 shows one, so in a freshly built scene the start level
        // is 5 and that level itself counts.
        ManagerAds.Instance.ShowInterstitial(4);
        Assert.Equal(0, ManagerAds.Instance.InterstitialShowed);
        ManagerAds.Instance.ShowInterstitial(5);
        Assert.Equal(1, ManagerAds.Instance.InterstitialShowed);
        Assert.Contains("Heyzap: interstitial shown", log.ToString());
    }

    [Fact]
    public void InterstitialThresholdZeroShowsAlwaysAndNoAdsNever()
    {
        Build();
        // Setting the threshold to 0 before the first frame lets even level 1 through.
        Scene.Find("Managers").GetComponent<ManagerAds>().startShowAdsAtLevel = 0;
        Engine.Frame();
        ManagerAds.Instance.ShowInterstitial(1);
        Assert.Equal(1, ManagerAds.Instance.InterstitialShowed);

        // The second Start rebuilds everything with NoAds set to 1, so even level 20 shows nothing
        // and the counter starts again at zero.
        Start(("NoAds", 1));
        ManagerAds.Instance.ShowInterstitial(20);
        Assert.Equal(0, ManagerAds.Instance.InterstitialShowed);
    }

    [Fact]
    public void HeyzapCallsReachTheSdk()
    {
        Start();
        var heyzap = ManagerHeyZap.Instance;
        heyzap.ShowVideoInterstital();
        heyzap.ShowBanner(new HZBannerShowOptions { Position = HZBannerShowOptions.POSITION_TOP });
        heyzap.HideBanner();
        heyzap.DestroyBanner();
        heyzap.ShowMediationTest();
        heyzap.UpdateLocation(48.5f, 2.25f, 1, 1, 0, 0);
        // Of the calls above, the video interstitial is the one expected to raise the shared
        // interstitial counter to 1.
        Assert.Equal(1, ManagerAds.Instance.InterstitialShowed);
        // Each expected line is searched for on its own, so the order in which they were logged
        // does not matter.
        foreach (var shown in new[] { "Heyzap: started for publisher example-publisher", "Heyzap: video interstitial shown",
            "The network: heyzap showed an ad", "Heyzap: banner shown at the top", "Heyzap: banner hidden", "Heyzap: banner destroyed",
            "Heyzap: mediation test suite shown", "Heyzap: location 48.5, 2.25" })
            Assert.Contains(shown, log.ToString());
    }
}
