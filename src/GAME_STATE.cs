/// <summary>
/// Names the states a Board can be in; a single one is defined.
/// </summary>
public enum GAME_STATE
{
    WAITING_USER_SWAP
}
