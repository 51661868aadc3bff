/*
 * Provides the base for the scene tests: it sends the console into log, gives each test its own
 * temp folder and offers helpers that rebuild the scene, open popups, click UI paths and read
 * texts and coins. Start is Build followed by one frame. Open and Click each end with a frame, so
 * the scene has reacted before the assertions run.
 */
using System;
using System.IO;
using System.Linq;
using Facebook.Unity;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts from an empty scene and empty PlayerPrefs, builds the scene with
// example/Scene.cs, and reads what the game logs.
public abstract class SceneTest : IDisposable
{
    /// <summary>
    /// The paths end with a slash so that child names can be appended directly, and TrimEnd('/')
    /// gets back the popup object itself.
    /// </summary>
    protected const string Gifts = "Canvas/GiftsPopup(Clone)/";
    protected const string OutOfMoves = "Canvas/OutOfMovesPopup(Clone)/";
    protected const string Invite = "Canvas2/InvitePopup/";
    /// <summary>
    /// PictureUrl writes this, decoded as base64, into the temp folder.
    /// </summary>
    protected const string Picture = "iVBORw0KGgoAAAANSUhEUgAAAAIAAAADCAAAAACcgYFdAAAAC0lEQVR42mNggAIAAAkAAWj2z04AAAAASUVORK5CYII=";

    protected readonly StringWriter log = new StringWriter();
    /// <summary>
    /// Kept so that Dispose can restore the real console after the test.
    /// </summary>
    readonly TextWriter console = Console.Out;
    protected readonly string folder = Directory.CreateTempSubdirectory().FullName;

    protected SceneTest()
    {
        // Console.SetOut is process-wide, as are PlayerPrefs and the engine, which is why the
        // tests run one at a time.
        Console.SetOut(log);
    }

    public void Dispose()
    {
        Console.SetOut(console);
        // The true argument also deletes the files the test wrote into the folder.
        Directory.Delete(folder, true);
    }

    // The scene built over these PlayerPrefs, before its first frame.
    protected static void Build(params (string key, int value)[] prefs)
    {
        // The engine, prefs, login, the friend file variable and the scheduled reminders are all
        // reset, so that nothing from a previous test carries over.
        Engine.Reset();
        PlayerPrefs.DeleteAll();
        FB.LogOut();
        Environment.SetEnvironmentVariable("FB_FRIENDS", null);
        UTNotifications.Manager.Instance.Scheduled.Clear();
        foreach (var (key, value) in prefs)
            PlayerPrefs.SetInt(key, value);
        // Prefs are set before Scene.Build so that components read them when the scene starts.
        Scene.Build();
    }

    protected static void Start(params (string key, int value)[] prefs)
    {
        Build(prefs);
        Engine.Frame();
    }

    protected static void Open(string opener)
    {
        Scene.Find("Canvas/" + opener).GetComponent<PopupOpener>().OpenPopup();
        Engine.Frame();
    }

    protected static void Click(string path)
    {
        // This fails with the path named when the target cannot be clicked, while tests that
        // expect a button to be off call Scene.Click directly and check for false.
        Assert.True(Scene.Click(path), path + " is not interactable");
        Engine.Frame();
    }

    protected static string Text(string path) => Scene.Find(path).GetComponent<Text>().text;

    protected static int Coins => GameData.instance.GetPlayerCoin();

    // A file:// URL of a 2x3 PNG picture.
    protected string PictureUrl()
    {
        var path = Path.Combine(folder, "picture.png");
        File.WriteAllBytes(path, Convert.FromBase64String(Picture));
        return new Uri(path).AbsoluteUri;
    }

    // The Graph API answer with this many friends, each with the picture.
    protected void Friends(int count)
    {
        var path = Path.Combine(folder, "friends.json");
        // Ids and names count from 1, so Friends(3) gives ids 1 to 3 named Friend 1 to Friend 3,
        // and every friend shares the same picture file.
        var friends = Enumerable.Range(1, count).Select(i => "{\"id\":\"" + i + "\",\"name\":\"Friend " + i + "\",\"picture\":{\"data\":{\"url\":\"" + PictureUrl() + "\"}}}");
        File.WriteAllText(path, "{\"data\":[" + string.Join(",", friends) + "]}");
        // Build clears this variable, so Friends has to be called after Start.
        Environment.SetEnvironmentVariable("FB_FRIENDS", path);
    }
}
