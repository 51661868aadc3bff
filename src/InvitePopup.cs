/*
 * Shows a scrollable checklist of up to 25 randomly picked Facebook friends and sends invites to
 * those left checked. On each enable, Init resets the alert and list cap, OnEnable picks friends
 * only if none are held yet, and GenerateFriendsGUI builds one row per held friend. Each row's
 * toggle is stored on its friend entry, so CheckToggle and ContinueEventButton read selection
 * straight from facebookUserFriends. CloseMenu destroys the rows, so the next enable rebuilds them
 * from the same held list.
 */
using UnityEngine;
using System.Collections.Generic;

public class InvitePopup : MonoBehaviour {

	public GameObject menuInviteFriends;
	private GameObject alertGO;
	private const string notFriendsAlert = "Sorry...\n\nYou dont have friends to Invite";
	private const string notLoggedAlert = "Ups...\n\nYou must connect to Facebook";
	public GameObject GUIInviteFriendPref;
	public RectTransform parentCanvas;
	private const int posicionGUI_0 = -180;
	private const int alturaFriendsGUI = 70;
	/// <summary>
	/// Cap on rows; Init lowers it to ManagerFacebook's maxFriendInList when that is 25 or less.
	/// </summary>
	private int maxFriendsInList = 25;
	private List<FacebookUserFriend> facebookUserFriends = new List<FacebookUserFriend>();
	public UnityEngine.UI.Text rewardText;

	// Use this for initialization
	void Start () {
		parentCanvas = gameObject.transform.parent.GetComponent<RectTransform> ();
		rewardText.text = "and get " + ManagerFacebook.instance.rewardForInvite + " Coins Reward";
	}

	void OnEnable()
	{
		Init();
		
		// The pick is kept across closes, so reopening shows the same friends rather than a new
		// random draw.
		if(facebookUserFriends.Count == 0)
		{
			facebookUserFriends = GenerarListaAleatoriaAmigos(ManagerFacebook.instance.FacebookUserFriends);
		}
		GenerateFriendsGUI();
	}

	public void Init()
	{		
		if(!menuInviteFriends.activeSelf)
		{
			menuInviteFriends.SetActive(true);
		}

		alertGO = parentCanvas.transform.FindChild("InvitePopup/Background/Alert_Text").gameObject;
		alertGO.SetActive(false);

		// Clamp to at most 25: a setting of 40 gives 25, a setting of 10 gives 10, and zero or
		// less makes the loop in GenerarListaAleatoriaAmigos run no times.
		if(ManagerFacebook.instance.maxFriendInList <= 25)
		{
			maxFriendsInList = ManagerFacebook.instance.maxFriendInList;
		}else
		{
			maxFriendsInList = 25;
		}
	}

	/// <summary>
	/// Draws without repeats by moving a random element out of listaInicial on each pass, so the
	/// passed-in list shrinks by every friend chosen; it stops early when that list empties.
	/// </summary>
	public List<FacebookUserFriend> GenerarListaAleatoriaAmigos(List<FacebookUserFriend> listaInicial) 
	{
		List<FacebookUserFriend> listaFinal = new List<FacebookUserFriend>();
		for(var i = 0; i < maxFriendsInList; i++)
		{
			if(listaInicial.Count > 0)
			{
				var item = UnityEngine.Random.Range(0, listaInicial.Count);
				listaFinal.Add(listaInicial[item]);
				listaInicial.Remove(listaInicial[item]);
			}else
			{
				break;
			}                    
		}
		
		return listaFinal;
	}

	public void GenerateFriendsGUI()
	{
		RectTransform gridFriendsRectTransform = parentCanvas.transform.FindChild("InvitePopup/Background/Mask_Panel/FriendsGlobal_Panel").GetComponent<RectTransform>();
		// Panel height fits all rows: 8 friends at 70 units each give 560.
		gridFriendsRectTransform.sizeDelta = new Vector2(gridFriendsRectTransform.sizeDelta.x, alturaFriendsGUI * (facebookUserFriends.Count));
		gridFriendsRectTransform.anchoredPosition = new Vector2(gridFriendsRectTransform.anchoredPosition.x, -115);
		
		if(facebookUserFriends.Count > 0)
		{
			foreach(FacebookUserFriend userFriend in facebookUserFriends)
			{
				GameObject friendItemGO = Instantiate(GUIInviteFriendPref);

				var friendNameGO = friendItemGO.transform.FindChild("FriendName_Text")
										 .GetComponent<UnityEngine.UI.Text>();
				var friendImageGO = friendItemGO.transform.FindChild("Friend_Image")
										  .GetComponent<UnityEngine.UI.Image>();

				var friendToggleGO = friendItemGO.transform.FindChild("Friend_Toggle")
					.GetComponent<UnityEngine.UI.Toggle>();

				userFriend.ToggleSelected = friendToggleGO;
				friendToggleGO.onValueChanged.AddListener((bool Toggle) => {CheckToggle(friendToggleGO);});

				StartCoroutine(UserImage_Extension.LoadUserImage(userFriend.UrlImage, friendImageGO));

				var friendTransform = friendItemGO.GetComponent<RectTransform>();
				friendTransform.SetParent(gridFriendsRectTransform, false);
				// Rows stack downward by index: the fourth friend (index 3) sits at y = -210.
				friendTransform.anchoredPosition = new Vector2(0, (alturaFriendsGUI * -1) * facebookUserFriends.IndexOf(userFriend));
				friendNameGO.text = userFriend.Name;
			}
		}else
		{
			Debug.Log("No dispones de amigos para invitar");
			alertGO.GetComponent<UnityEngine.UI.Text>().text = notFriendsAlert;
			alertGO.SetActive(true);
		}
	}

	/// <summary>
	/// If fewer toggles are on than the minimum needed for a reward, a toggle just turned off is
	/// turned back on. Setting isOn raises onValueChanged again; that second run finds it on.
	/// </summary>
	private void CheckToggle(UnityEngine.UI.Toggle _toggle)
	{
		var toogleTrueNumber = 0;
		foreach(FacebookUserFriend userFriend in facebookUserFriends)
		{
			if(userFriend.ToggleSelected.isOn)
			{
				toogleTrueNumber++;
			}
		}

		// Example with a minimum of 3: with three boxes checked, unchecking one leaves a count of
		// 2, so it is rechecked.
		if(!_toggle.isOn && toogleTrueNumber < ManagerFacebook.instance.minimFriendsToBeRewarded)
		{
			_toggle.isOn = !_toggle.isOn;
		}
	}

	private void DestroyGUIItems()
	{
		RectTransform gridFriendsRectTransform = parentCanvas.transform.FindChild("InvitePopup/Background/Mask_Panel/FriendsGlobal_Panel").GetComponent<RectTransform>();
		
		if(gridFriendsRectTransform.childCount > 0)
		{
			foreach(Transform _child in gridFriendsRectTransform.transform)
			{
				// Destroy is deferred to the end of the frame, so the children can be iterated
				// while they are being destroyed.
				Destroy (_child.gameObject);
			}
		}
	}

	public void ContinueEventButton()
	{
		if(facebookUserFriends.Count > 0)
		{
			List<string> idFriends = new List<string>();
			foreach(FacebookUserFriend userFriend in facebookUserFriends)
			{
				if(userFriend.ToggleSelected.isOn)
				{
					idFriends.Add(userFriend.Id);
				}
			}

			// Invites go out only when at least one box is checked; the menu closes either way.
			if(idFriends.Count > 0)
			{
				ManagerFacebook.instance.SendInvites(idFriends.ToArray());
			}
		}
		CloseMenu();
	}
	public void CloseMenu()
	{
		DestroyGUIItems();
		alertGO.SetActive(false);
		menuInviteFriends.SetActive(false);
	}

	public void OpenMenu()
	{
		menuInviteFriends.SetActive(true);
	}
}
