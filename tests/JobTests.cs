/*
 * Drives the menu and map scenes through the Engine and Scenes test doubles and checks each
 * behaviour by scene objects, PlayerPrefs, notification lists and the text lines the engine
 * records. Every test inherits Play, whose constructor clears PlayerPrefs, recorded lines, the
 * quit flag and the gem count and sets the network and Firebase answers back to available, so a
 * test sees only what it sets itself. Game time passes only through Engine.Frame and Engine.Run,
 * so each delay is pinned by running a little short of it and then a little past it. The engine
 * state is static, so these tests rely on the assembly attribute beside Play that turns off
 * parallel runs.
 */
using System;
using System.Linq;
using System.Threading;
using Assets.SimpleAndroidNotifications;
using Fabric.Answers.Internal;
using InitScriptName;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>One test a job of shared/JOBS.md, in its order.</summary>
public class JobTests : Play
{
    /// <summary>
    /// With the cleared prefs the menu music is expected at 0.4; after both prefs are set to 0 the
    /// menu is opened again so the new values are applied at load, and both sources must then be
    /// silent.
    /// </summary>
    [Fact]
    public void MenuSetsMusicAndSoundVolumesFromPrefs()
    {
        Open("menu");
        Assert.Equal(0.4f, Obj("Music").GetComponent<AudioSource>().volume);
        PlayerPrefs.SetInt("music", 0);
        PlayerPrefs.SetInt("sound", 0);
        Open("menu");
        Assert.Equal(0f, Obj("Music").GetComponent<AudioSource>().volume);
        Assert.Equal(0f, Obj("SoundBase").GetComponent<AudioSource>().volume);
    }

    [Fact]
    public void FirebaseCheckIsKeptAsPref()
    {
        // The Firebase answer has to be set before the scene opens, because the check starts with
        // the scene.
        Firebase.FirebaseApp.Answer = Firebase.DependencyStatus.UnavailableOther;
        Open("menu");
        // SpinUntil polls for up to 5000 ms and runs one frame per poll, so a check that finishes
        // over several frames can still pass; the default of -1 keeps "not written yet" apart from
        // a stored 0.
        Assert.True(SpinWait.SpinUntil(() => { Engine.Frame(); return PlayerPrefs.GetInt("FireBase_Avail", -1) == 0; }, 5000));
        // The map runs the check again, so the stored 0 from the menu must be overwritten with 1.
        Firebase.FirebaseApp.Answer = Firebase.DependencyStatus.Available;
        Open("map");
        Assert.True(SpinWait.SpinUntil(() => { Engine.Frame(); return PlayerPrefs.GetInt("FireBase_Avail", -1) == 1; }, 5000));
    }

    [Fact]
    public void FirstMapVisitFliesTheLogoInOnTheHelicopter()
    {
        Open("map");
        var logo = Obj("MyLogo");
        Assert.Equal(10, logo.GetComponent<SpriteRenderer>().sortingOrder);
        Assert.Same(Obj("Helicopter").transform, logo.transform.parent);
        Assert.Equal(-2f, logo.transform.localPosition.y);
        Assert.True(Saw("Helicopter plays HeliCopterGameStartAnim") && Saw("SoundBase sounds helicopter"));
        // At 3.4 s the logo must still be riding with its script off, and by 3.6 s it must be
        // detached with the script on, which pins the release between those two times.
        Engine.Run(3.4f);
        Assert.False(logo.GetComponent<MyLogoChangeScript>().enabled);
        Engine.Run(0.2f);
        Assert.Null(logo.transform.parent);
        Assert.True(logo.GetComponent<MyLogoChangeScript>().enabled);
    }

    [Fact]
    public void EscapeTogglesTheExitPanel()
    {
        Open("menu");
        Engine.Press(KeyCode.Escape);
        Assert.True(Obj("ExitPanel").activeSelf);
        Engine.Press(KeyCode.Escape);
        Assert.False(Obj("ExitPanel").activeSelf);
        Open("map");
        Engine.Press(KeyCode.Escape);
        Assert.True(Obj("ExitPanel").activeSelf);
        // On the map, opening the exit panel also hides MenuPlay.
        Assert.False(Obj("MenuPlay").activeSelf);
        Engine.Press(KeyCode.Escape);
        Assert.False(Obj("ExitPanel").activeSelf);
    }

    [Fact]
    public void SettingButtonAlternatesItsAnimations()
    {
        var canvas = Open("menu");
        canvas.SettingButton();
        canvas.SettingButton();
        canvas.SettingButton();
        // Each recorded line reads "SettingButton plays <clip>", so splitting on spaces puts the
        // clip name at index 2; three presses must alternate push, close, push.
        Assert.Equal(new[] { "SettingPushButton", "SettingCloseButton", "SettingPushButton" },
            Lines().Where(l => l.StartsWith("SettingButton plays ")).Select(l => l.Split(' ')[2]));
    }

    [Fact]
    public void PlayFillsTheLoadingBarAndStopsAtZero()
    {
        var canvas = Open("menu");
        canvas.play(Obj("PlayButton"));
        var bar = Obj("LoadingBar").GetComponent<RectTransform>();
        Assert.False(Obj("PlayButton").GetComponent<Image>().enabled);
        Assert.True(Obj("Loading").activeSelf);
        Engine.Frame();
        // After one frame the bar's left offset is expected at -95, and 0.6 s later both offsets
        // are expected at exactly 0, so the fill must stop there and not run past zero.
        Assert.Equal(-95f, bar.offsetMin.x);
        Engine.Run(0.6f);
        Assert.Equal(0f, bar.offsetMin.x);
        Assert.Equal(0f, bar.offsetMax.x);
    }

    [Fact]
    public void PanelsOpenOneAtATime()
    {
        var canvas = Open("map");
        canvas.freespin();
        Assert.True(Obj("FreeSpinsPanel").activeSelf && Obj("SpinText").activeSelf);
        Assert.True(Obj("FreeSpinsPanel").GetComponent<Animator>().enabled);
        Assert.False(Obj("MenuPlay").activeSelf);
        // Opening Help must close the free spins panel, so only one panel is open at a time.
        canvas.Help();
        Assert.True(Obj("Tutorial").activeSelf);
        Assert.False(Obj("FreeSpinsPanel").activeSelf);
        canvas.setFalseObjectPanels(Obj("Tutorial"));
        Assert.False(Obj("Tutorial").activeSelf);
        canvas.freespin();
        canvas.CloseRewarededGotreward();
        Assert.True(Saw("FreeSpinsPanel plays FreeSpinPanelOut"));
        // The out animation must leave the panel visible at 0.4 s and hidden by 0.6 s.
        Engine.Run(0.4f);
        Assert.True(Obj("FreeSpinsPanel").activeSelf);
        Engine.Run(0.2f);
        Assert.False(Obj("FreeSpinsPanel").activeSelf);
        canvas.Setobjects(Obj("RewardedVideoPanel"));
        canvas.CloseRewardedVideoPanel();
        Assert.False(Obj("RewardedVideoPanel").activeSelf);
    }

    [Fact]
    public void LoadedRewardedVideoGivesThreeCoins()
    {
        // Ads are loaded at open because the network is reachable by default; one call must add 3
        // gems and clear the rewarded flag.
        Open("map").ClickOnGetCoin();
        Assert.Equal(3, InitScript.Gems);
        Assert.False(GoogleMobileAdsDemoScript.instance.RewardedAds_flag);
    }

    [Fact]
    public void ResumeRequestsTheMissingAds()
    {
        // Offline at open, so no ads are requested; only the later resume with the network back,
        // plus one frame, may load both.
        Application.internetReachability = NetworkReachability.NotReachable;
        var canvas = Open("map");
        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        Engine.Send(canvas.gameObject, "OnApplicationPause", false);
        Engine.Frame();
        Assert.True(GoogleMobileAdsDemoScript.instance.rewardBasedVideo.IsLoaded());
        Assert.True(GoogleMobileAdsDemoScript.instance.interstitial.IsLoaded());
    }

    [Fact]
    public void RatingMovesTheBigEmojiAndHighlightsTheLabel()
    {
        var canvas = Open("map");
        var emoji = Obj("MainEmoji");
        // The big emoji must take the chosen sprite and the x of the matching small emoji at once,
        // while the label change takes effect over the next 0.2 s.
        canvas.Rate_emoj(3);
        Assert.Equal("emoji3", emoji.GetComponent<Image>().sprite.name);
        Assert.Equal(Obj("Emoji3").GetComponent<RectTransform>().anchoredPosition.x, emoji.GetComponent<RectTransform>().anchoredPosition.x);
        Assert.True(Obj("Thnku").activeSelf);
        Engine.Run(0.2f);
        var label = Obj("EmojiLabel3").GetComponent<Text>();
        Assert.Equal((14, 1f, -40f), (label.fontSize, label.color.g, label.GetComponent<RectTransform>().anchoredPosition.y));
        // Clearing the recorded lines makes the later Saw checks see only what the following
        // ratings record.
        Engine.Said.Clear();
        canvas.Rate_emoj(6);
        Assert.Equal("emoji6", emoji.GetComponent<Image>().sprite.name);
        // Moving from rating 3 to rating 6 must reset label 3 at once to size 13, green 178/255
        // and y -32.
        Assert.Equal((13, 178 / 255f, -32f), (label.fontSize, label.color.g, label.GetComponent<RectTransform>().anchoredPosition.y));
        // The emoji must not jump to x 120 at once; it must reach it within 0.2 s.
        Assert.NotEqual(120f, emoji.GetComponent<RectTransform>().anchoredPosition.x);
        Engine.Run(0.2f);
        Assert.Equal(120f, emoji.GetComponent<RectTransform>().anchoredPosition.x);
        Assert.False(Saw("Thnku hidden"));
        canvas.Rate_emoj(2);
        Assert.True(Saw("Thnku hidden") && Saw("Thnku shown"));
    }

    [Fact]
    public void StoreLinksOpenLaterAndYesQuits()
    {
        var canvas = Open("map");
        canvas.ReDirectToApkLink();
        canvas.MoreGames();
        Assert.True(Saw("SoundBase sounds click"));
        // The click sound plays at once, but no store link may open before the 0.5 s wait.
        Assert.DoesNotContain(Lines(), l => l.StartsWith("opens"));
        Engine.Run(0.5f);
        Assert.True(Saw("opens https://play.google.com/store/apps/details?id=" + Application.identifier));
        Assert.Contains(Lines(), l => l.StartsWith("opens https://play.google.com/store/apps/developer?id="));
        canvas.YesButton();
        Assert.True(Engine.Quit);
        Assert.DoesNotContain(Engine.Objects, o => o.name == "Music");
    }

    [Fact]
    public void FirstFreeSpinGrantsItsPrizeAndStartsTheTimer()
    {
        // A one-slot wheel makes the stop angle 0 and the prize certain; two seconds run first so
        // the panel is settled before the click.
        var wheel = Wheel("10 coin");
        Engine.Run(2);
        wheel.clickFreeSprial();
        Assert.True(Obj("GemLabel").activeSelf);
        Assert.Equal(1, PlayerPrefs.GetInt("SpinUsed"));
        Assert.Equal(DateTime.Now.Year, PlayerPrefs.GetInt("Starting_Year"));
        // Seventeen seconds cover the whole spin, after which the single prize of 10 must be
        // credited and 100 Daily reminders queued.
        Engine.Run(17);
        Assert.Equal(0f, wheel.transform.eulerAngles.z);
        Assert.Equal(10, InitScript.Gems);
        Assert.True(Obj("GotReward").activeSelf && Saw("SoundBase sounds applause"));
        Assert.Equal(100, NotificationManager.Pending.Count(n => n.message.StartsWith("Daily")));
    }

    [Fact]
    public void FreeSpinComesBackAfterADay()
    {
        var wheel = Wheel("3 coin");
        wheel.clickFreeSprial();
        // Backdating the start by one day and two seconds puts it past a full day, so within 1.1 s
        // the free spin must be offered again and SpinUsed reset to 0.
        SaveStart(DateTime.Now.AddDays(-1).AddSeconds(-2));
        Engine.Run(1.1f);
        Assert.True(Obj("FreeLabel").activeSelf);
        Assert.False(Obj("GemLabel").activeSelf);
        Assert.Equal(0, PlayerPrefs.GetInt("SpinUsed"));
    }

    /// <summary>
    /// Writes a start time as six separate prefs, to the second; both test classes use it to
    /// backdate the free-spin timer.
    /// </summary>
    internal static void SaveStart(DateTime start)
    {
        PlayerPrefs.SetInt("Starting_Year", start.Year);
        PlayerPrefs.SetInt("Starting_Month", start.Month);
        PlayerPrefs.SetInt("Starting_Day", start.Day);
        PlayerPrefs.SetInt("Starting_Hour", start.Hour);
        PlayerPrefs.SetInt("Starting_Minute", start.Minute);
        PlayerPrefs.SetInt("Starting_Second", start.Second);
    }

    [Fact]
    public void GiftIconShowsTheInterstitial()
    {
        Open("map");
        var gift = Obj("GiftIcon").GetComponent<GifticonScript>();
        // The gift card must appear within 0.1 s of opening the map.
        Engine.Run(0.1f);
        Assert.True(Obj("GiftCard").activeSelf && Saw("GiftCard plays GiftPopUpAnim"));
        gift.Gift_Card_Adsplay();
        Assert.True(Saw("GiftCard plays GiftIconDestroyAnim"));
        Engine.Run(0.5f);
        Assert.False(Obj("GiftCard").activeSelf);
        Assert.True(Saw("InterstitialAd shown"));
        // A fresh interstitial request must bring the card back within 0.2 s.
        GoogleMobileAdsDemoScript.instance.RequestInterstitial();
        Engine.Run(0.2f);
        Assert.True(Obj("GiftCard").activeSelf);
    }

    [Fact]
    public void RemindersAreRescheduledOneAFrame()
    {
        // One old reminder is queued before the menu opens, to see whether it survives the
        // reschedule.
        NotificationManager.SendWithAppIcon(TimeSpan.FromDays(1), "old", "old", new Color(), NotificationIcon.Event);
        Open("menu");
        // Right after opening, the old reminder and one new one are pending, so only one is added
        // in that first step.
        Assert.Equal(2, NotificationManager.Pending.Count);
        Engine.Run(2);
        Assert.Equal(100, NotificationManager.Pending.Count);
        // Rounding TotalDays absorbs the seconds that have passed; the list must run from about 3
        // days out to about 300, and the total of exactly 100 means the old reminder was dropped.
        Assert.Equal(3, Math.Round((NotificationManager.Pending[0].due - DateTime.Now).TotalDays));
        Assert.Equal(300, Math.Round((NotificationManager.Pending[99].due - DateTime.Now).TotalDays));
        Wheel();
        Engine.Run(2);
        var daily = NotificationManager.Pending.Where(n => n.message.StartsWith("Daily")).ToList();
        Assert.Equal(100, daily.Count);
        // Opening the wheel queues its own 100 Daily reminders, the last about 100 days out.
        Assert.Equal(100, Math.Round((daily[99].due - DateTime.Now).TotalDays));
    }

    [Fact]
    public void DogWalksThereAndBackThenRests()
    {
        Open("map");
        var dog = Obj("Dog");
        Engine.Run(1.1f);
        // At 1.1 s and again at 3.3 s the dog must be near x 1, the second time turned 180 degrees
        // about y.
        Assert.Equal(1f, dog.transform.position.x, 0.05f);
        Engine.Run(2.2f);
        Assert.Equal(1f, dog.transform.position.x, 0.05f);
        Assert.Equal(180f, dog.transform.localRotation.eulerAngles.y);
        int frames = 0;
        // Counts frames until the walk animation stops; the cap of 200 keeps the loop finite if it
        // never does.
        for (; dog.GetComponent<Animator>().enabled && frames < 200; frames++) Engine.Frame();
        Assert.InRange(frames, 80, 90);
        Assert.Equal("dog", dog.GetComponent<SpriteRenderer>().sprite.name);
        float rest = dog.transform.position.x, spent = dog.GetComponent<DogMovement>().Timer;
        bool walksOn = false;
        // For up to 455 frames the dog must stay exactly at its resting x until its animator turns
        // back on or its Timer changes, and one of these must happen within that span.
        for (frames = 0; frames < 455 && !walksOn; frames++)
        {
            Engine.Frame();
            walksOn = dog.GetComponent<Animator>().enabled || dog.GetComponent<DogMovement>().Timer != spent;
            Assert.True(walksOn || dog.transform.position.x == rest);
        }
        Assert.True(walksOn);
    }

    [Fact]
    public void WheelPointerTicksOnEachCollision()
    {
        Wheel();
        // Each collision message must play one tictic, so two messages give two.
        Engine.Send(Obj("Pointer"), "OnCollisionEnter2D", new Collision2D());
        Engine.Send(Obj("Pointer"), "OnCollisionEnter2D", new Collision2D());
        Assert.Equal(2, Lines().Count(l => l == "SoundBase sounds tictic"));
    }

    [Fact]
    public void AnswersEventIsLoggedOnTheJavaSingleton()
    {
        // Logging on the shared instance must first fetch the Java Answers singleton and then call
        // the named method with the event's class name.
        new AnswersSharedInstanceJavaObject().Log("logCustom", new AnswersEventInstanceJavaObject("com.crashlytics.android.answers.CustomEvent"));
        Assert.True(Saw("java com.crashlytics.android.answers.Answers.getInstance()"));
        Assert.True(Saw("java com.crashlytics.android.answers.Answers.logCustom(com.crashlytics.android.answers.CustomEvent)"));
    }
}
