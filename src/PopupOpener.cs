using UnityEngine;

/// <summary>
/// Opens a copy of the popup prefab in the canvas this opener belongs to.
/// </summary>
public class PopupOpener : MonoBehaviour
{
    public GameObject popupPrefab;

    public void OpenPopup()
    {
        GameObject popup = Instantiate(popupPrefab);
        popup.transform.SetParent(transform.root, false);
    }
}
