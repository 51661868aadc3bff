/*
 * Covers the gifts popup and the out-of-moves popup: their reward labels, the rate and
 * keep-playing buttons, the shop fallback and closing. Popups are spawned from openers under
 * Canvas as "(Clone)" objects. A popup counts as closed when Scene.Find returns null for it. Coins
 * are seeded through the PlayerCoin pref and read back through GameData.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class PopupTests : SceneTest
{
    [Fact]
    public void GiftsPopupShowsRewardsAndFollowsCoins()
    {
        Start(("PlayerCoin", 120));
        Open("GiftsPopupOpener");
        Assert.Equal("You have 120 Gems", Text(Gifts + "CoinsText"));
        // Labels are compared in button order, and each one matches what that button pays in the
        // other tests.
        Assert.Equal(new[] { "+25", "+20", "+50", "+15", "+10" },
            new[] { "RateButton", "VideoButton", "LoginButton", "InviteButton", "ShareButton" }.Select(button => Text(Gifts + button + "/Text")));
        // A coin save made outside the popup shows in its text after one frame.
        GameData.instance.SavePlayerCoin(7);
        Engine.Frame();
        Assert.Equal("You have 7 Gems", Text(Gifts + "CoinsText"));
        Click(Gifts + "CloseButton");
        Assert.Null(Scene.Find("Canvas/GiftsPopup(Clone)"));
    }

    [Fact]
    public void RateGameRewardsOnceAndOpensTheStore()
    {
        Start(("PlayerCoin", 100), ("OpendedLevel", 12));
        Open("GiftsPopupOpener");
        Click(Gifts + "RateButton");
        // 100 plus the 25 rate reward gives 125, and the map's coin text updates along with the
        // popup.
        Assert.Equal(125, Coins);
        Assert.Equal("125", Text("MapScene/CoinText"));
        Assert.Contains("Open URL: market://details?id=com.example.puzzlegame", log.ToString());
        Assert.False(Scene.Click(Gifts + "RateButton"));
        // Calling RateGame directly does not pay a second time either.
        Scene.Find("Canvas/GiftsPopup(Clone)").GetComponent<GiftsPopup>().RateGame();
        Assert.Equal(125, Coins);

        Click(Gifts + "CloseButton");
        Open("GiftsPopupOpener");
        // After reopening, the rate button is hidden entirely rather than just disabled.
        Assert.False(Scene.Find(Gifts + "RateButton").activeSelf);
    }

    [Fact]
    public void RateButtonIsWiredFromLevelTen()
    {
        // At opened level 9 the button is still clickable, since Click asserts that, but it pays
        // nothing, while from level 10 it pays 25.
        Start(("OpendedLevel", 9));
        Open("GiftsPopupOpener");
        Click(Gifts + "RateButton");
        Assert.Equal(0, Coins);

        Start(("OpendedLevel", 10));
        Open("GiftsPopupOpener");
        Click(Gifts + "RateButton");
        Assert.Equal(25, Coins);
    }

    [Fact]
    public void KeepPlayingPaysForSevenMoves()
    {
        Start(("PlayerCoin", 100));
        Open("OutOfMovesPopupOpener");
        Click(OutOfMoves + "KeepButton");
        var board = GameObject.Find("Board").GetComponent<Board>();
        // Keeping costs 30, so 100 leaves 70, and the board gets seven moves and one hint check.
        Assert.Equal(70, Coins);
        Assert.Equal(7, board.moveLeft);
        Assert.Equal("7", Text("Board/UITop/MovesText"));
        Assert.Equal(1, board.checkHintCall);
        Assert.Contains("Sound: CoinPay", log.ToString());
        Assert.Null(Scene.Find("Canvas/OutOfMovesPopup(Clone)"));
    }

    [Fact]
    public void KeepPlayingPaysExactlyTheCostAndOpensTheShopOnceWhenShort()
    {
        // Exactly 30 is enough and leaves 0, so the cost check accepts an equal balance.
        Start(("PlayerCoin", 30));
        Open("OutOfMovesPopupOpener");
        Click(OutOfMoves + "KeepButton");
        Assert.Equal(0, Coins);
        Assert.Null(Scene.Find("Canvas/OutOfMovesPopup(Clone)"));

        // With 10 gems the keep button opens the shop instead, and a second click still leaves a
        // single shop popup, no moves and coins untouched.
        Start(("PlayerCoin", 10));
        Open("OutOfMovesPopupOpener");
        Click(OutOfMoves + "KeepButton");
        Click(OutOfMoves + "KeepButton");
        Assert.Equal(10, Coins);
        Assert.Equal("", Text("Board/UITop/MovesText"));
        Assert.Single(Scene.Find("Canvas").transform.Cast<Transform>(), popup => popup.name == "ShopPopupPlay(Clone)");
        Click("Canvas/ShopPopupPlay(Clone)/CloseButton");
        Assert.Null(Scene.Find("Canvas/ShopPopupPlay(Clone)"));
    }

    [Fact]
    public void DeclineRecordsItAndClosesThePopup()
    {
        Start();
        Open("OutOfMovesPopupOpener");
        Click(OutOfMoves + "CloseButton");
        // Declining sets addMovesDeclined on the board before the popup closes.
        Assert.True(GameObject.Find("Board").GetComponent<Board>().addMovesDeclined);
        Assert.Null(Scene.Find("Canvas/OutOfMovesPopup(Clone)"));
    }
}
