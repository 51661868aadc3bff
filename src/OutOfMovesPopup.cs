/*
 * Drives the out-of-moves popup, where the player can pay coins or watch a rewarded video to keep
 * playing, or decline. Both ways of continuing find the Board object by name, set 7 moves left and
 * refresh the top UI. They also return the board to waiting for a swap, restart hints and close
 * the popup clone. The video path does this from the reward callback handed to ManagerAds. A
 * coroutine keeps the video button disabled until a rewarded ad is ready.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class OutOfMovesPopup : MonoBehaviour
{
    public Text costText;
    public PopupOpener classicShopPopup;
    public Button videoButton;

    private ManagerAds.RewardedAdsCallbackListener currentRewardEventHandler;

    private void Start()
    {
        StartCoroutine(EnableVideoButtonWhenReady());
    }

    /// <summary>
    /// Polls once per frame. After the first ready frame the loop ends, so the button stays
    /// interactable even if the ad later becomes unavailable.
    /// </summary>
    private IEnumerator EnableVideoButtonWhenReady()
    {
        while (!ManagerAds.Instance.IsRewardedAdReady())
        {
            videoButton.interactable = false;
            yield return null;
        }

        videoButton.interactable = true;

    }

    public void KeepButtonClick()
    {
        AudioManager.instance.ButtonClickAudio();

        if (GameObject.Find("Board"))
        {
            Board board = GameObject.Find("Board").GetComponent<Board>();
            if (board)
            {
                int keepPlayingCost = Configure.instance.keepPlayingCost;
                // A cost equal to the balance is allowed; for example, a cost of 100 with 100
                // coins leaves 0. A smaller balance opens the shop instead.
                if (keepPlayingCost <= GameData.instance.playerCoin)
                {                    
                    AudioManager.instance.CoinPayAudio();
                    GameData.instance.SavePlayerCoin(GameData.instance.playerCoin - keepPlayingCost);
                    board.moveLeft = 7;
                    board.UITop.Set5Moves();
                    board.state = GAME_STATE.WAITING_USER_SWAP;
                    board.checkHintCall = 0;
                    board.Hint();
                    GameObject outOfMovesPopUp = GameObject.Find("OutOfMovesPopup(Clone)");

                    if (outOfMovesPopUp)
                    {
                        Debug.Log("Close Pop");
                        outOfMovesPopUp.GetComponent<Popup>().Close();
                    }
                }
                else
                {
                    ClassicShopButtonClick();
                }
            }
        }
    }

    public void ClassicShopButtonClick()
    {
        // Opens the shop only if no shop popup clone exists yet, so repeated clicks don't stack
        // popups.
        if (!GameObject.Find("ShopPopupPlay(Clone)"))
        {
            classicShopPopup.OpenPopup();
        }
    }

    public void ClosePopUp()
    {
        Board board = GameObject.Find("Board").GetComponent<Board>();
        if (board)
        {
            // Marks the offer as declined and puts the board back to waiting for a swap before
            // this popup closes.
            board.addMovesDeclined = true;
            board.state = GAME_STATE.WAITING_USER_SWAP;
        }
        this.GetComponent<Popup>().Close();
    }



    #region AUDIO

    public void ButtonClickAudio()
    {
        AudioManager.instance.ButtonClickAudio();
    }

    #endregion

    #region VIDEO BUTTON

    public void ShowVideoButtonClick()
    {
        // AddReward is passed to ManagerAds as the callback for the rewarded ad; the moves are
        // granted only when that callback runs.
        currentRewardEventHandler = AddReward;
        ManagerAds.Instance.ShowRewardedAds(currentRewardEventHandler);
    }

	public void AddReward()
    {
		if (GameObject.Find ("Board")) {
			Board board = GameObject.Find ("Board").GetComponent<Board> ();
			if (board) {
                board.moveLeft = 7;   
				board.UITop.Set5Moves ();
				board.state = GAME_STATE.WAITING_USER_SWAP;
				board.checkHintCall = 0;
				board.Hint ();
				GameObject outOfMovesPopUp = GameObject.Find ("OutOfMovesPopup(Clone)");
				if (outOfMovesPopUp) {
					Debug.Log ("Close Pop");
					outOfMovesPopUp.GetComponent<Popup> ().Close ();
				}
			}
		}
    }

    #endregion

}
