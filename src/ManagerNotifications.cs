/*
 * Schedules local notifications through UTNotifications from a serialized list of entries, each
 * holding a delay in seconds, a title and a text. ManagerNotifications is a persistent singleton
 * whose Awake initializes and enables the UTNotifications manager. Start defaults the
 * EnableNotifications PlayerPrefs flag to 1 and, when it is 1, schedules list entries 1 and 2
 * under ids 2 and 3.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using UTNotifications;

[Serializable]
public class ScheduleNotification
{    
    [SerializeField]
    private string name;
    /// <summary>
    /// Time in seconds.
    /// </summary>
    [SerializeField]
    private int spawnTime;
    [SerializeField]
    private string title;
    [SerializeField]
    private string text;

    public int SpawnTime
    {
        get
        {
            return spawnTime;
        }
    }

    public string Title 
    {
        get
        {
            return title;
        }
    }

    public string Text 
    {
        get
        {
            return text;
        }
    }

}

public class ManagerNotifications : MonoBehaviour {

    public static ManagerNotifications instance;

    [SerializeField]
    public List<ScheduleNotification> scheduleNotifications = new List<ScheduleNotification>();

    void Awake()
    {
        if (instance == null) 
        {
            instance = this;
        } 
        else if (instance != this) 
        {
            Destroy(gameObject);
            return;
        }

        // Only the surviving instance gets here, because duplicates return before this point.
        Manager.Instance.Initialize(false, 0, false);
        Manager.Instance.SetNotificationsEnabled(true);

        DontDestroyOnLoad(gameObject);
    }

	// Use this for initialization
	void Start () {

        if (!PlayerPrefs.HasKey("EnableNotifications"))
        {
            PlayerPrefs.SetInt("EnableNotifications", 1);
            PlayerPrefs.Save();
        }

        if (PlayerPrefs.GetInt("EnableNotifications") == 1)
        {
            AddScheduleNotification(1, 2);
            AddScheduleNotification(2, 3);
        }

	}


    public void AddScheduleNotification(int indexScheduleNotification, int id)
    {
        // Schedules only when the flag is missing or equals 1. The index is zero-based and read
        // from scheduleNotifications, so the calls in Start need at least three entries in the
        // list.
        if(!PlayerPrefs.HasKey("EnableNotifications") || (PlayerPrefs.HasKey("EnableNotifications") && PlayerPrefs.GetInt("EnableNotifications") == 1))
            Manager.Instance.ScheduleNotification(scheduleNotifications[indexScheduleNotification].SpawnTime, scheduleNotifications[indexScheduleNotification].Title, scheduleNotifications[indexScheduleNotification].Text, id, null, null, -1);
    }

    public void CancellNotifications()
    {
        Manager.Instance.CancelAllNotifications();
    }

}
