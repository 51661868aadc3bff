/*
 * Holds one friend entry whose id, name and image URL are set once in the constructor and are
 * read-only afterwards, together with a reference to the UI Toggle bound to that entry.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Facebook friends List
/// </summary>
public class FacebookUserFriend
{
    private string id;
    private string name;
    private string urlImage;

    /// <summary>
    /// Reference to each button togle button.
    /// </summary>
    private Toggle toggleSelected;

    public FacebookUserFriend(string _id, string _name, string _url)
    {
        id = _id;
        name = _name;
        urlImage = _url;
    }

    public string Id
    {
        get
        {
            return id;
        }
    }

    public string Name
    {
        get
        {
            return name;
        }
    }

    public string UrlImage
    {
        get
        {
            return urlImage;
        }
    }

    /// <summary>
    /// The only settable member; it stays null until a caller assigns the toggle that belongs to
    /// this friend.
    /// </summary>
    public Toggle ToggleSelected
    {
        get
        {
            return toggleSelected;
        }
        set
        {
            toggleSelected = value;
        }
    }

}
