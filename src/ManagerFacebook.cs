/*
 * Pays coins for the first Facebook login, for a successful share and for inviting enough friends,
 * and loads the player's friend list after a login. Login leads to OnLogin, which pays once by a
 * PlayerPrefs flag and then queries friends for OnFriendsLoaded. Share and invite payouts depend
 * on two RewardedInvitationControler objects, set up in Start and updated every frame. Every
 * payout goes through AddReward, which saves the coins through GameData, plays the coin sound via
 * AudioManager and refreshes MapScene's label when that object is active.
 */
using System.Collections.Generic;
using Facebook.Unity;
using SimpleJSON;
using UnityEngine;

/// <summary>
/// Facebook login, share and invites with their coin rewards; share and invite reward once a day.
/// </summary>
public class ManagerFacebook : MonoBehaviour
{
    public static ManagerFacebook instance;

    private const string gameUrl = "https://play.google.com/store/apps/details?id=com.example.puzzlegame";

    public int rewardForShare;
    public int rewardForInvite;
    public int maxFriendInList;
    public int minimFriendsToBeRewarded;

    private RewardedInvitationControler rwIControler = new RewardedInvitationControler("Invite");
    private RewardedInvitationControler rwSControler = new RewardedInvitationControler("Share");
    /// <summary>
    /// The property hands out this list itself, not a copy, so readers see each reload, which
    /// clears and refills it.
    /// </summary>
    private List<FacebookUserFriend> facebookUserFriends = new List<FacebookUserFriend>();

    public RewardedInvitationControler RwIControler
    {
        get
        {
            return rwIControler;
        }
    }

    public RewardedInvitationControler RwSControler
    {
        get
        {
            return rwSControler;
        }
    }

    public List<FacebookUserFriend> FacebookUserFriends
    {
        get
        {
            return facebookUserFriends;
        }
    }

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        rwIControler.Init();
        rwSControler.Init();
    }

    void Update()
    {
        rwIControler.Update();
        rwSControler.Update();
    }

    public void Login()
    {
        FB.LogInWithReadPermissions(new List<string>() { "public_profile", "user_friends" }, OnLogin);
    }

    private void OnLogin(ILoginResult result)
    {
        if (!FB.IsLoggedIn)
            return;

        // Only the first login ever is rewarded.
        if (PlayerPrefs.GetInt("IsFirstFBLogin") == 0)
        {
            PlayerPrefs.SetInt("IsFirstFBLogin", 1);
            AddReward(Configure.instance.FBLoginCoin);
        }
        FB.API("/me/friends?fields=id,name,picture", HttpMethod.GET, OnFriendsLoaded);
    }

    private void OnFriendsLoaded(IGraphResult result)
    {
        if (!string.IsNullOrEmpty(result.Error))
        {
            Debug.Log("Facebook friends: " + result.Error);
            return;
        }

        facebookUserFriends.Clear();
        // Expects a data array whose entries carry id, name and picture.data.url; an empty array
        // leaves the list empty.
        JSONNode friends = JSON.Parse(result.RawResult)["data"];
        for (int i = 0; i < friends.Count; i++)
        {
            facebookUserFriends.Add(new FacebookUserFriend(friends[i]["id"].Value, friends[i]["name"].Value, friends[i]["picture"]["data"]["url"].Value));
        }
    }

    public void ShareGame()
    {
        FB.ShareLink(new System.Uri(gameUrl), "Puzzle Game", "Come and play with me!", null, OnShare);
    }

    private void OnShare(IShareResult result)
    {
        // A share with no error pays only while the share controller reports a reward available;
        // CheckInvitation is called before the coins are added.
        if (string.IsNullOrEmpty(result.Error) && rwSControler.IsRewardAvaiableToday)
        {
            rwSControler.CheckInvitation();
            AddReward(rewardForShare);
        }
    }

    public void SendInvites(string[] friendIds)
    {
        FB.AppRequest("Come and play with me!", friendIds, null, null, null, string.Empty, "Invite friends", result =>
        {
            // Enough friends invited earns the reward, once a day.
            if (string.IsNullOrEmpty(result.Error) && friendIds.Length >= minimFriendsToBeRewarded && rwIControler.IsRewardAvaiableToday)
            {
                rwIControler.CheckInvitation();
                AddReward(rewardForInvite);
            }
        });
    }

    private void AddReward(int coins)
    {
        // Adds to the stored amount, not the playerCoin field: 0 stored plus a FBLoginCoin of 50
        // saves 50.
        GameData.instance.SavePlayerCoin(GameData.instance.GetPlayerCoin() + coins);
        AudioManager.instance.CoinAddAudio();
        if (GameObject.Find("MapScene"))
        {
            GameObject.Find("MapScene").GetComponent<MapScene>().UpdateCoinAmountLabel();
        }
    }
}
