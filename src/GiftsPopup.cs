using UnityEngine;
using System.Collections;

public class GiftsPopup : MonoBehaviour {
	[SerializeField] GameObject rateButton;
	public UnityEngine.UI.Text rateButtonText;
	[SerializeField] GameObject videoRewardButton;
	public UnityEngine.UI.Text videoRewardButtonText;
	[SerializeField] GameObject loginButton;
	public UnityEngine.UI.Text loginButtonText;
	[SerializeField] GameObject inviteButton;
	public UnityEngine.UI.Text inviteButtonText;
	[SerializeField] GameObject shareButton;
	public UnityEngine.UI.Text shareButtonText;
	public Color disableColor, activeColor;
	public UnityEngine.UI.Text currentCoins;

	private ManagerAds.RewardedAdsCallbackListener currentRewardEventHandler;

	private void Update()
	{
		currentCoins.text = "You have " + GameData.instance.GetPlayerCoin() + " Gems";
	}

	// Use this for initialization
	void Start () {
		rateButtonText.text = "+" + 25;
		if(PlayerPrefs.GetInt("IsFirstFBLogin") == 0)
			loginButtonText.text = "+" + Configure.instance.FBLoginCoin;
		else
			loginButtonText.text = "+0";
		shareButtonText.text = "+" + ManagerFacebook.instance.rewardForShare;
		inviteButtonText.text = "+" + ManagerFacebook.instance.rewardForInvite;
		videoRewardButtonText.text = "+" + Configure.instance.watchVideoCoin;

		if(PlayerPrefs.GetInt("GameRated") == 1)
		{
			rateButton.GetComponent<UnityEngine.UI.Button>().interactable = false;
			rateButton.SetActive(false);
		}
		else if(GameData.instance.GetOpendedLevel() >= 10)
		{
			rateButton.SetActive(true);
			rateButton.GetComponent<UnityEngine.UI.Button>().onClick.AddListener(() => { RateGame(); });
		}

		if (!Facebook.Unity.FB.IsLoggedIn) 
		{
			loginButton.GetComponent<UnityEngine.UI.Button>().onClick.AddListener(() => { ManagerFacebook.instance.Login(); });
			inviteButton.GetComponent<UnityEngine.UI.Button>().interactable = false;
			inviteButtonText.color = disableColor;
			DisableShareButton();
		}
		else 
		{
			loginButton.GetComponent<UnityEngine.UI.Button>().interactable = false;
			loginButtonText.text = "+0";
		}

		StartCoroutine(EnableInviteButton());
		StartCoroutine(EnableShareButton());
		StartCoroutine(EnableRWVideoButton());
	}

	IEnumerator EnableRWVideoButton()
	{
		while(!ManagerAds.Instance.IsRewardedAdReady())
		{
			videoRewardButton.GetComponent<UnityEngine.UI.Button>().interactable = false;
			videoRewardButtonText.color = disableColor;
			yield return null;
		}
		videoRewardButton.GetComponent<UnityEngine.UI.Button>().interactable = true;
		videoRewardButtonText.color = activeColor;
	}

	IEnumerator EnableInviteButton()
	{
		while(!Facebook.Unity.FB.IsLoggedIn)
		{
			yield return null;
		}
		loginButton.GetComponent<UnityEngine.UI.Button>().interactable = false;
		loginButtonText.text = "+0";
		loginButtonText.color = disableColor;
		while(!ManagerFacebook.instance.RwIControler.IsRewardAvaiableToday)
		{
			yield return null;
		}
		inviteButtonText.color = activeColor;
		inviteButton.GetComponent<UnityEngine.UI.Button>().interactable = true;
		inviteButton.GetComponent<UnityEngine.UI.Button>().onClick.AddListener(() => { EnableInviteFriendsMenu(); });
	}

	IEnumerator EnableShareButton()
	{
		while(!Facebook.Unity.FB.IsLoggedIn)
		{
			yield return null;
		}
		loginButton.GetComponent<UnityEngine.UI.Button>().interactable = false;
		loginButtonText.text = "+0";
		loginButtonText.color = disableColor;
		while(!ManagerFacebook.instance.RwSControler.IsRewardAvaiableToday)
		{
			yield return null;
		}
		shareButtonText.color = activeColor;
		shareButton.GetComponent<UnityEngine.UI.Button>().interactable = true;
		shareButton.GetComponent<UnityEngine.UI.Button>().onClick.AddListener(() => { ManagerFacebook.instance.ShareGame(); });
	}

	public void RateGame()
	{
		string url = string.Empty;
		#if UNITY_ANDROID
		url = "market://details?id=com.example.puzzlegame";
		#endif

		if(!PlayerPrefs.HasKey("GameRated"))
		{
			PlayerPrefs.SetInt("GameRated", 1);
			PlayerPrefs.Save();
			AddRateReward();
		}
		Application.OpenURL(url);
		rateButton.GetComponent<UnityEngine.UI.Button>().interactable = false;
	}

	IEnumerator AddRateRewardIOS()
	{
		yield return new WaitForSeconds(10);
		GameData.instance.SavePlayerCoin(GameData.instance.GetPlayerCoin() + 25);
		AudioManager.instance.CoinAddAudio();
		UpdateCoinAmountLabel();
	}

	public void AddRateReward()
	{
		GameData.instance.SavePlayerCoin(GameData.instance.GetPlayerCoin() + 25);
		AudioManager.instance.CoinAddAudio();
		UpdateCoinAmountLabel();
	}

	public void UpdateCoinAmountLabel()
	{
		if (GameObject.Find ("MapScene")) {
			GameObject.Find ("MapScene").GetComponent<MapScene> ().UpdateCoinAmountLabel ();
		}
	}

	public void EnableInviteFriendsMenu()
	{
		if(GameObject.Find("Canvas2") && GameObject.Find("Canvas2").transform.Find("InvitePopup"))
		{
			GameObject.Find("Canvas2").transform.Find("InvitePopup").gameObject.SetActive(true);
		}
	}

	public void DisableShareButton()
	{
		shareButton.GetComponent<UnityEngine.UI.Button>().interactable = false;
		shareButtonText.color = disableColor;
	}

	public void DisableInviteButton()
	{
		inviteButton.GetComponent<UnityEngine.UI.Button>().interactable = false;
		inviteButtonText.color = disableColor;
	}

	public void ShareGame()
	{
		ManagerFacebook.instance.ShareGame();
	}

	public void ShowVideoReward()
	{
		currentRewardEventHandler = new ManagerAds.RewardedAdsCallbackListener (AddReward);
		ManagerAds.Instance.ShowRewardedAds(currentRewardEventHandler);
	}

	void AddReward()
	{
		GameData.instance.SavePlayerCoin(GameData.instance.GetPlayerCoin() + Configure.instance.watchVideoCoin);
		AudioManager.instance.CoinAddAudio();
		UpdateCoinAmountLabel();
	}

	public void Close()
	{
		if (GameObject.Find ("LifePopup(Clone)")) {

		}else if (GameObject.Find ("OutOfMovesPopup(Clone)")) {

		} else if (GameObject.Find ("SkipLevelPopup(Clone)")) {

		}
		GetComponent<Popup> ().Close ();
	}
}
