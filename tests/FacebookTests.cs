/*
 * Exercises login, sharing and friend invites through the gifts popup and the invite popup. The
 * friend list comes from the JSON file that Friends writes and points FB_FRIENDS at. Each reward
 * is checked through the coin balance, and through buttons that stop being interactable once their
 * reward is claimed. FriendRows reads the current children of the invite list panel, so it has to
 * be called again after the list changes.
 */
using System;
using System.Linq;
using Facebook.Unity;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class FacebookTests : SceneTest
{
    const string Rows = Invite + "Background/Mask_Panel/FriendsGlobal_Panel";

    static Transform[] FriendRows() => Scene.Find(Rows).transform.Cast<Transform>().ToArray();

    /// <summary>
    /// Logging in through the gifts popup also pays the first-login reward, and tests that need
    /// friends call Friends before this.
    /// </summary>
    static void LogIn()
    {
        Open("GiftsPopupOpener");
        Click(Gifts + "LoginButton");
    }

    [Fact]
    public void FirstLoginRewardsOnceAndLoadsFriends()
    {
        Start();
        Friends(3);
        LogIn();
        Assert.Equal(50, Coins);
        // Once claimed, the button label reads +0 and the button no longer responds.
        Assert.Equal("+0", Text(Gifts + "LoginButton/Text"));
        Assert.False(Scene.Click(Gifts + "LoginButton"));
        var friend = ManagerFacebook.instance.FacebookUserFriends[2];
        Assert.Equal(("3", "Friend 3", PictureUrl()), (friend.Id, friend.Name, friend.UrlImage));

        // Logging out and back in must not pay the 50 a second time.
        FB.LogOut();
        ManagerFacebook.instance.Login();
        Assert.Equal(50, Coins);
    }

    [Fact]
    public void ShareRewardsOnceADay()
    {
        Start();
        LogIn();
        Click(Gifts + "ShareButton");
        Assert.Equal(60, Coins);
        Click(Gifts + "ShareButton");
        Assert.Equal(60, Coins);
        Assert.Contains("Facebook: shared https://play.google.com/store/apps/details?id=com.example.puzzlegame", log.ToString());
    }

    [Fact]
    public void InviteFriendsRewardsOnceADay()
    {
        Start();
        Friends(7);
        LogIn();
        Click(Gifts + "InviteButton");
        Engine.Frame();
        Assert.Equal("and get 15 Coins Reward", Text(Invite + "RewardText"));
        // Seven friends yield only five rows.
        Assert.Equal(5, FriendRows().Length);
        foreach (var row in FriendRows())
        {
            Assert.StartsWith("Friend ", row.Find("FriendName_Text").GetComponent<Text>().text);
            // A width of 2 shows that each row's image was loaded from the 2x3 picture.
            Assert.Equal(2, row.Find("Friend_Image").GetComponent<Image>().sprite.texture.width);
        }
        // Unticking one of five rows leaves four invitees, which the four-id log pattern checks,
        // and 65 is the 50 from login plus the 15 invite reward.
        FriendRows()[0].Find("Friend_Toggle").GetComponent<Toggle>().isOn = false;
        Click(Invite + "ContinueButton");
        Assert.Equal(65, Coins);
        Assert.Matches("app request to \\d, \\d, \\d, \\d:", log.ToString());
        // Sending clears the rows and hides the invite popup.
        Assert.Empty(FriendRows());
        Assert.False(Scene.Find(Invite.TrimEnd('/')).activeSelf);

        // A second round on the same day leaves coins at 65, and after the gifts popup is reopened
        // its invite button is no longer interactable.
        Click(Gifts + "InviteButton");
        Click(Invite + "ContinueButton");
        Assert.Equal(65, Coins);
        Click(Gifts + "CloseButton");
        Open("GiftsPopupOpener");
        Assert.False(Scene.Click(Gifts + "InviteButton"));
    }

    [Fact]
    public void TooFewTickedFlipsBackAndTooFewInvitedEarnNothing()
    {
        Start();
        Friends(1);
        LogIn();
        Click(Gifts + "InviteButton");
        var toggle = FriendRows()[0].Find("Friend_Toggle").GetComponent<Toggle>();
        // With a single friend, unticking the only row flips it back on, and inviting that one id
        // pays nothing while keeping the daily reward open.
        toggle.isOn = false;
        Assert.True(toggle.isOn);
        ManagerFacebook.instance.SendInvites(new[] { "1" });
        Assert.Equal(50, Coins);
        Assert.True(ManagerFacebook.instance.RwIControler.IsRewardAvaiableToday);
    }

    [Fact]
    public void NoFriendsShowsTheAlert()
    {
        Start();
        LogIn();
        Click(Gifts + "InviteButton");
        // Without friends, the popup shows only this alert text.
        Assert.Equal("Sorry...\n\nYou dont have friends to Invite", Text(Invite + "Background/Alert_Text"));
        Assert.True(Scene.Find(Invite + "Background/Alert_Text").activeSelf);
        Click(Invite + "CloseButton");
        Assert.False(Scene.Find(Invite.TrimEnd('/')).activeSelf);
    }

    [Fact]
    public void DailyRewardOpensAgainTheNextDay()
    {
        Start();
        var invite = ManagerFacebook.instance.RwIControler;
        Assert.True(invite.IsRewardAvaiableToday);
        // CheckInvitation uses up today's reward, which reads as unavailable after one frame.
        invite.CheckInvitation();
        Engine.Frame();
        Assert.False(invite.IsRewardAvaiableToday);
        // Overwriting InviteSavedDay with today's date string reopens the reward on the next
        // frame.
        PlayerPrefs.SetString("InviteSavedDay", DateTime.Today.ToString());
        Engine.Frame();
        Assert.True(invite.IsRewardAvaiableToday);
        // DeletePlayerPrefs removes the saved day key entirely.
        invite.DeletePlayerPrefs();
        Assert.False(PlayerPrefs.HasKey("InviteSavedDay"));
    }
}
