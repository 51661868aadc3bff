// Builds the game's scene as Unity would load it: the objects and prefabs the scripts look up,
// their inspector values, and the buttons wired in the inspector.
using System.Collections.Generic;
using System.Reflection;
using UnityEditor.Events;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static class Scene
{
    public static void Build()
    {
        var managers = new GameObject("Managers");
        managers.AddComponent<GameData>();
        Set(managers.AddComponent<Configure>(), "FBLoginCoin", 50, "watchVideoCoin", 20, "keepPlayingCost", 30);
        Set(managers.AddComponent<AudioManager>(), "buttonClick", Clip("ButtonClick"), "coinAdd", Clip("CoinAdd"), "coinPay", Clip("CoinPay"));
        // Added after AudioManager yet still found by it, since Awake runs only at the first
        // Engine.Frame, once Build has returned.
        managers.AddComponent<AudioSource>();
        Set(managers.AddComponent<ManagerAds>(), "enableInterstitial", true, "startShowAdsAtLevel", 5, "enableInterstitialVideoAds", true,
            "videoAdsEvery", 3, "enableBanner", true, "enableRewardedVideo", true, "AdManagers", new[] { "ManagerHeyZap" });
        // Set returns its target, so the component is disabled in place; while disabled the engine
        // still calls its Awake but never OnEnable, Start or Update.
        Set(managers.AddComponent<ManagerHeyZap>(), "publisherID", "example-publisher").enabled = false;
        Set(managers.AddComponent<ManagerFacebook>(), "rewardForShare", 10, "rewardForInvite", 15, "maxFriendInList", 5, "minimFriendsToBeRewarded", 2);
        managers.AddComponent<ManagerNotifications>().scheduleNotifications = new List<ScheduleNotification>
        {
            Reminder("Lives", 1800, "Your lives are full", "Come back and play!"),
            Reminder("DailyGift", 86400, "Your daily gift is ready", "Open the gifts to get your gems"),
            Reminder("MissYou", 259200, "We miss you", "New levels are waiting for you"),
        };

        var mapScene = new GameObject("MapScene");
        // The object is named MapScene so that a search by that name, as ManagerFacebook's reward
        // does, reaches its coin label.
        mapScene.AddComponent<MapScene>().coinText = Add<Text>(mapScene, "CoinText");

        var board = new GameObject("Board").AddComponent<Board>();
        // UITop sits under the Board because it reads the Board from its parent transform.
        board.UITop = Add<UITop>(board.gameObject, "UITop");
        board.UITop.movesText = Add<Text>(board.UITop.gameObject, "MovesText");

        var canvas = new GameObject("Canvas");
        // An opener clones its prefab under its own root, here Canvas; the prefab itself stays out
        // of the scene.
        Add<PopupOpener>(canvas, "GiftsPopupOpener").popupPrefab = GiftsPopup();
        Add<PopupOpener>(canvas, "OutOfMovesPopupOpener").popupPrefab = OutOfMovesPopup();

        var canvas2 = new GameObject("Canvas2");
        var invite = Add<InvitePopup>(canvas2, "InvitePopup");
        // The popup's menu reference is its own object, and the cast holds because every object
        // carries a RectTransform in this engine.
        invite.menuInviteFriends = invite.gameObject;
        invite.parentCanvas = (RectTransform)canvas2.transform;
        invite.GUIInviteFriendPref = FriendRow();
        var background = Child(invite.gameObject, "Background");
        Add<Text>(background, "Alert_Text");
        Child(Child(background, "Mask_Panel"), "FriendsGlobal_Panel");
        invite.rewardText = Add<Text>(invite.gameObject, "RewardText");
        Wire(Add<Button>(invite.gameObject, "ContinueButton"), invite.ContinueEventButton);
        Wire(Add<Button>(invite.gameObject, "CloseButton"), invite.CloseMenu);
        invite.gameObject.SetActive(false);
    }

    static GameObject GiftsPopup()
    {
        var popup = Prefab("GiftsPopup");
        var gifts = popup.AddComponent<GiftsPopup>();
        popup.AddComponent<Popup>();
        // Buttons and fields pair by index; i < 3 leaves Rate, Video and Login interactable and
        // Invite and Share not. For "rateButton" the popup gets the button's object and, in
        // "rateButtonText", the Text of its child named Text.
        string[] buttons = { "RateButton", "VideoButton", "LoginButton", "InviteButton", "ShareButton" };
        string[] fields = { "rateButton", "videoRewardButton", "loginButton", "inviteButton", "shareButton" };
        for (int i = 0; i < buttons.Length; i++)
        {
            var button = Add<Button>(popup, buttons[i]);
            button.interactable = i < 3;
            Set(gifts, fields[i], button.gameObject, fields[i] + "Text", Add<Text>(button.gameObject, "Text"));
        }
        gifts.disableColor = new Color(0.5f, 0.5f, 0.5f, 1);
        gifts.activeColor = new Color(1, 1, 1, 1);
        gifts.currentCoins = Add<Text>(popup, "CoinsText");
        // Listeners wired on a prefab follow into each copy, so a clone's VideoButton calls the
        // clone's GiftsPopup, not the prefab's.
        Wire(popup.transform.Find("VideoButton").GetComponent<Button>(), gifts.ShowVideoReward);
        Wire(Add<Button>(popup, "CloseButton"), gifts.Close);
        return popup;
    }

    static GameObject OutOfMovesPopup()
    {
        var popup = Prefab("OutOfMovesPopup");
        var outOfMoves = popup.AddComponent<OutOfMovesPopup>();
        popup.AddComponent<Popup>();
        outOfMoves.classicShopPopup = popup.AddComponent<PopupOpener>();
        // The shop prefab is a separate object outside this popup, so a copied opener still points
        // at this one shared prefab rather than a copy of it.
        outOfMoves.classicShopPopup.popupPrefab = Prefab("ShopPopupPlay");
        Wire(Add<Button>(outOfMoves.classicShopPopup.popupPrefab, "CloseButton"), outOfMoves.classicShopPopup.popupPrefab.AddComponent<Popup>().Close);
        outOfMoves.costText = Add<Text>(popup, "CostText");
        Wire(Add<Button>(popup, "KeepButton"), outOfMoves.KeepButtonClick);
        Wire(outOfMoves.videoButton = Add<Button>(popup, "VideoButton"), outOfMoves.ShowVideoButtonClick);
        Wire(Add<Button>(popup, "CloseButton"), outOfMoves.ClosePopUp);
        return popup;
    }

    static GameObject FriendRow()
    {
        var row = Prefab("FriendRow");
        Add<Text>(row, "FriendName_Text");
        Add<Image>(row, "Friend_Image");
        Add<Toggle>(row, "Friend_Toggle").isOn = true;
        return row;
    }

    static ScheduleNotification Reminder(string name, int spawnTime, string title, string text)
    {
        return Set(new ScheduleNotification(), "name", name, "spawnTime", spawnTime, "title", title, "text", text);
    }

    // A prefab lives outside the scene.
    static GameObject Prefab(string name)
    {
        var prefab = new GameObject(name);
        // Taken off the scene's roots, so the engine loop, Scene.Find and GameObject.Find never
        // see it; copies made from it are added back as roots.
        Engine.Prefab(prefab);
        return prefab;
    }

    static GameObject Child(GameObject parent, string name)
    {
        var child = new GameObject(name);
        child.transform.SetParent(parent.transform, false);
        return child;
    }

    static T Add<T>(GameObject parent, string name) where T : Component, new()
    {
        return Child(parent, name).AddComponent<T>();
    }

    static AudioClip Clip(string name)
    {
        return new AudioClip { name = name };
    }

    static void Wire(Button button, UnityAction call)
    {
        // Stores the delegate's target and method; the target must be an engine object, and
        // Instantiate later swaps it for its copy.
        UnityEventTools.AddPersistentListener(button.onClick, call);
    }

    // Sets inspector fields, private ones too, as Unity's loader does.
    internal static T Set<T>(T target, params object[] values)
    {
        // Values come as name, value pairs: even slots name a field, odd slots hold its value. An
        // unknown name makes GetField return null and the call throw, and an odd count overruns
        // the array.
        for (int i = 0; i < values.Length; i += 2)
            target.GetType().GetField((string)values[i], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, values[i + 1]);
        return target;
    }

    // An object by its path from a root, inactive ones too, e.g. "Canvas/GiftsPopup(Clone)/VideoButton".
    public static GameObject Find(string path)
    {
        // Splits once: "Canvas/GiftsPopup(Clone)/VideoButton" gives root "Canvas" and the rest as
        // a child path. The first root with that name decides; a missing child returns null
        // without trying other roots of that name.
        var parts = path.Split('/', 2);
        foreach (var root in Engine.Roots)
            if (root.name == parts[0])
                return parts.Length == 1 ? root : root.transform.Find(parts[1])?.gameObject;
        return null;
    }

    // Presses the button at the path as a player would; false when it is not interactable.
    public static bool Click(string path)
    {
        // Throws when nothing is at the path or the object has no Button; the host checks the path
        // first. Whether the object is active is not checked here.
        var button = Find(path).GetComponent<Button>();
        if (!button.interactable)
            return false;
        button.onClick.Invoke();
        return true;
    }
}
