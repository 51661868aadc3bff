// Stand-in for UTNotifications: local notifications are kept in memory and printed, not shown on
// a device.
using System.Collections.Generic;
using UnityEngine;

namespace UTNotifications
{
    public class Manager
    {
        bool enabled;

        public static Manager Instance { get; } = new Manager();

        public Dictionary<int, (int seconds, string title, string text)> Scheduled { get; } = new Dictionary<int, (int, string, string)>();

        /// <summary>
        /// Ignores its arguments and reports success every time, while the library's Initialize
        /// sets up the platform and can return false.
        /// </summary>
        public bool Initialize(bool willHandleReceivedNotifications, int startId = 0, bool incrementalId = false) => true;

        public void SetNotificationsEnabled(bool enabled) => this.enabled = enabled;

        public void ScheduleNotification(int triggerInSeconds, string title, string text, int id,
            IDictionary<string, string> userData = null, string notificationProfile = null, int badgeNumber = -1)
        {
            if (!enabled)
                return;
            Scheduled[id] = (triggerInSeconds, title, text);
            Debug.Log("Notification " + id + " in " + triggerInSeconds + " s: " + title + " - " + text);
        }

        public void CancelAllNotifications()
        {
            Scheduled.Clear();
            Debug.Log("Notifications: all cancelled");
        }
    }
}
