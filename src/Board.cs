using UnityEngine;

public class Board : MonoBehaviour
{
    public int moveLeft;
    public UITop UITop;
    public GAME_STATE state;
    public int checkHintCall;
    public bool addMovesDeclined;

    public void Hint()
    {
        // Counts the call; the grid a hint is looked for on is not part of these scripts.
        checkHintCall++;
    }
}
