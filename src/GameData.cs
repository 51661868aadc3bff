using UnityEngine;

/// <summary>
/// The player's saved progress: coins and the highest opened level, kept in PlayerPrefs.
/// </summary>
public class GameData : MonoBehaviour
{
    public static GameData instance;

    public int playerCoin;

    void Awake()
    {
        instance = this;
        playerCoin = GetPlayerCoin();
    }

    public int GetPlayerCoin()
    {
        return PlayerPrefs.GetInt("PlayerCoin");
    }

    public void SavePlayerCoin(int coin)
    {
        playerCoin = coin;
        PlayerPrefs.SetInt("PlayerCoin", coin);
        PlayerPrefs.Save();
    }

    public int GetOpendedLevel()
    {
        return PlayerPrefs.GetInt("OpendedLevel");
    }
}
