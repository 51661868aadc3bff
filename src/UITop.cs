/*
 * Copies the moves left on its parent Board into its moves label.
 */
using UnityEngine;
using UnityEngine.UI;

public class UITop : MonoBehaviour
{
    public Text movesText;

    public void Set5Moves()
    {
        movesText.text = transform.parent.GetComponent<Board>().moveLeft.ToString();
    }
}
