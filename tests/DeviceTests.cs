using System.IO;
using UnityEngine;
using UnityEngine.UI;
using UTNotifications;
using Xunit;

public class DeviceTests : SceneTest
{
    [Fact]
    public void RemindersAreScheduledAtStartAndCancelled()
    {
        Start();
        // Start alone schedules reminders under ids 2 and 3, and the one under id 2 carries 86400
        // seconds, which is one day, with its title and body.
        Assert.Equal(new[] { 2, 3 }, Manager.Instance.Scheduled.Keys);
        Assert.Equal((86400, "Your daily gift is ready", "Open the gifts to get your gems"), Manager.Instance.Scheduled[2]);
        ManagerNotifications.instance.CancellNotifications();
        // Cancelling empties the whole schedule, not just one id.
        Assert.Empty(Manager.Instance.Scheduled);
    }

    [Fact]
    public void RemindersTurnedOffAreNotScheduled()
    {
        Start(("EnableNotifications", 0));
        // With EnableNotifications at 0, startup schedules nothing at all.
        Assert.Empty(Manager.Instance.Scheduled);
    }

    [Fact]
    public void PictureFromUrlFillsTheImage()
    {
        Start();
        var whole = new GameObject("Whole").AddComponent<Image>();
        var part = new GameObject("Part").AddComponent<Image>();
        ManagerFacebook.instance.StartCoroutine(UserImage_Extension.LoadUserImage(PictureUrl(), whole));
        ManagerFacebook.instance.StartCoroutine(UserImage_Extension.LoadUserImage(PictureUrl(), part, 1, 2));
        Engine.Frame();
        // The call without extra arguments keeps the picture's full 2x3 size with pivot x at 0.
        Assert.Equal((2f, 3f, 0f), (whole.sprite.rect.width, whole.sprite.rect.height, whole.sprite.pivot.x));
        // The loaded image is also set to opaque white.
        Assert.Equal(new Color(1, 1, 1, 1), whole.color);
        // The extra arguments 1 and 2 give a 1x2 sprite with its pivot x at 0.5.
        Assert.Equal((1f, 2f, 0.5f), (part.sprite.rect.width, part.sprite.rect.height, part.sprite.pivot.x));
    }

    [Fact]
    public void ScoresAreLoggedAnEntryALine()
    {
        Start();
        var scores = Path.Combine(folder, "scores.json");
        File.WriteAllText(scores, "[{\"score\":10},{\"score\":20},{\"score\":30}]");
        ManagerFacebook.instance.StartCoroutine(UserImage_Extension.WaitForRequestScores(new WWW("file://" + scores)));
        Engine.Frame();
        Assert.Contains("WWW Ok scores!:[{\"score\":10}", log.ToString());
        // Three entries log "enabled 3" but never "enabled 4", so the logged count stops at the
        // number of entries.
        Assert.Contains("enabled 3", log.ToString());
        Assert.DoesNotContain("enabled 4", log.ToString());
    }

    [Fact]
    public void FailedScoresRequestLogsTheError()
    {
        Start();
        // The missing file makes the WWW request fail, which sends the coroutine down its error
        // branch.
        ManagerFacebook.instance.StartCoroutine(UserImage_Extension.WaitForRequestScores(new WWW("file://" + folder + "/missing.json")));
        Engine.Frame();
        Assert.Contains("WWW Error: ", log.ToString());
    }
}
