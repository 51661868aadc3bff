using UnityEngine;

/// <summary>
/// Game settings set in the inspector.
/// </summary>
public class Configure : MonoBehaviour
{
    public static Configure instance;

    public int FBLoginCoin;
    public int watchVideoCoin;
    public int keepPlayingCost;

    void Awake()
    {
        instance = this;
    }
}
