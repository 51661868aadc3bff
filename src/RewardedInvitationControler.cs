/*
 * Tracks a once-per-day reward flag in PlayerPrefs, with every key prefixed by the constructor's
 * suffix so that instances keep separate state. IsRewardAvaiableToday is 0 while the reward is
 * unclaimed and 1 after CheckInvitation. Init and Update seed defaults on first run. Whenever the
 * saved date is earlier than now, they reset the flag to 0 and store tomorrow's date.
 */
using UnityEngine;

public class RewardedInvitationControler
{
    private string sufix = string.Empty;

    public RewardedInvitationControler(string keySufix)
    {
        sufix = keySufix;
    }
    private bool IsFirstInstalation
    {
        get
        {
            return PlayerPrefs.GetString(sufix + "SavedDay") == string.Empty;
        }
    }

    private bool IsNextDay
    {
        get
        {
            return System.DateTime.Compare(SavedDate, System.DateTime.Now) == -1;
        }
    }

    public bool IsRewardAvaiableToday
    {
        get
        {
            return PlayerPrefs.GetInt(sufix + "IsRewardAvaiableToday") == 0;
        }
    }

    private System.DateTime SavedDate
    {
        get
        {
            // Parse and the ToString calls that write this key both use the current culture.
            return System.DateTime.Parse(PlayerPrefs.GetString(sufix + "SavedDay"));
        }
    }

    public void Update()
    {
        if (IsFirstInstalation)
            LoadDefaultPlayerPrefs();
        else
        {
            UpdateDate();
        }
    }

    private void LoadDefaultPlayerPrefs()
    {
        System.DateTime today = new System.DateTime(System.DateTime.Now.Year,
																System.DateTime.Now.Month,
																System.DateTime.Now.Day);

        PlayerPrefs.SetString(sufix + "SavedDay", today.ToString());
        PlayerPrefs.SetInt(sufix + "IsRewardAvaiableToday", 0);
        PlayerPrefs.Save();
    }

    private void UpdateDate()
    {
        System.DateTime today = new System.DateTime(System.DateTime.Now.Year,
																System.DateTime.Now.Month,
																System.DateTime.Now.Day);

        if (IsNextDay)
        {
            ResetAvaiableVideos();
            // Stores tomorrow at midnight. For example, a reset at 10:00 on the 5th stores 00:00
            // on the 6th, and the next reset happens once the clock passes that time.
            PlayerPrefs.SetString(sufix + "SavedDay", today.AddDays(1).ToString());
        }

        PlayerPrefs.Save();
    }

    private void ResetAvaiableVideos()
    {
        PlayerPrefs.SetInt(sufix + "IsRewardAvaiableToday", 0);
    }

    public void DeletePlayerPrefs()
    {
        PlayerPrefs.DeleteKey(sufix + "IsRewardAvaiableToday");
        PlayerPrefs.DeleteKey(sufix + "SavedDay");
    }

    //Call this method to Init the class
    public void Init()
    {
        // On first run, UpdateDate then finds today's stored midnight earlier than now and moves
        // SavedDay on to tomorrow.
        if (IsFirstInstalation)
            LoadDefaultPlayerPrefs();

        UpdateDate();
    }

    public void CheckInvitation()
    {
        if(IsRewardAvaiableToday)
            PlayerPrefs.SetInt(sufix + "IsRewardAvaiableToday", 1);
    }
}
