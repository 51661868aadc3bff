/*
 * Closes a popup by destroying the object it sits on, children included.
 */
using UnityEngine;

public class Popup : MonoBehaviour
{
    public void Close()
    {
        Destroy(gameObject);
    }
}
