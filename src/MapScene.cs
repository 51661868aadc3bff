/*
 * Refreshes its label with the coin count saved through GameData whenever it is asked to.
 */
using UnityEngine;
using UnityEngine.UI;

public class MapScene : MonoBehaviour
{
    public Text coinText;

    public void UpdateCoinAmountLabel()
    {
        coinText.text = GameData.instance.GetPlayerCoin().ToString();
    }
}
