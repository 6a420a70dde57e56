// The host's scenes: built in code from the game's own classes, with their public fields set as a
// scene's Inspector would set them. Art and sounds are blank placeholders that carry a name.
using System.Collections.Generic;
using System.Linq;
using InitScriptName;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the two scenes as object trees of placeholder objects. Each builder adds the game's
/// scripts and then wires their public fields to the objects they drive. Load runs one frame at the
/// end so that scripts woken during the build also get Start before the next action. The Sounds
/// part is rebuilt in both scenes, so SoundBase.Instance is the copy of the scene last loaded.
/// </summary>
public static class Scenes
{
    /// <summary>Loads a scene as the Unity player would and runs its first frame.</summary>
    public static void Load(string scene)
    {
        // Any name other than "map", including an unknown one, builds the menu.
        Engine.Load(scene, scene == "map" ? Map : Menu);
        Engine.Frame();
    }

    static GameObject Make(string name, GameObject parent = null, bool active = true)
    {
        var o = new GameObject(name);
        o.transform.parent = parent?.transform;
        // Engine.Load sets Loading while the builder runs, so hiding an object here prints no
        // "hidden" line.
        o.SetActive(active);
        return o;
    }

    /// <summary>
    /// The sprite carries only its name, which is all that tells the prize and emoji images apart.
    /// </summary>
    static Sprite Art(string name) => new Sprite { name = name };

    static void Sounds()
    {
        var sound = Make("SoundBase");
        sound.AddComponent<AudioSource>();
        var clips = sound.AddComponent<SoundBase>();
        // Each clip is a placeholder named for its sound; the stub AudioSource prints that name
        // when it plays one.
        clips.helicopter = new AudioClip { name = "helicopter" };
        clips.click = new AudioClip { name = "click" };
        clips.TicTicSound = new AudioClip { name = "tictic" };
        clips.GotDailyReward = new AudioClip { name = "daily reward" };
        clips.aplauds = new AudioClip { name = "applause" };
    }

    static void Menu()
    {
        var canvas = Make("Canvas");
        var play = Make("PlayButton", canvas);
        play.AddComponent<Image>();
        var setting = Make("SettingButton", canvas);
        setting.AddComponent<Animator>();
        var loading = Make("Loading", canvas, false);
        var bar = Make("LoadingBar", loading);
        bar.GetComponent<RectTransform>().offsetMin = new Vector2(-100, 0);
        bar.GetComponent<RectTransform>().offsetMax = new Vector2(-100, 0);
        // The canvas is active, so CanvasManager's Awake runs inside AddComponent, before the
        // fields below are set; only its Start, in Load's frame, sees them.
        var manager = canvas.AddComponent<CanvasManager>();
        manager.LoadingIncreaser = bar;
        manager.SettingBut = setting;
        manager.ExitPanel = Make("ExitPanel", canvas, false);
        Make("Music").AddComponent<AudioSource>();
        Sounds();
        Make("Ads").AddComponent<GoogleMobileAdsDemoScript>();
        Make("Notifications").AddComponent<UniLocalNotificationSample>();
    }

    static void Map()
    {
        var canvas = Make("Canvas");
        // As in the menu, Awake runs here before any of the fields below is assigned.
        var m = canvas.AddComponent<CanvasManager>();
        m.MenuPlay = Make("MenuPlay", canvas);
        m.LiveShop = Make("LiveShop", canvas, false);

        // The chained assignment stores one object both in the manager's field and in panel.
        var panel = m.FreeSpinsPanel = Make("FreeSpinsPanel", canvas, false);
        panel.AddComponent<Animator>();
        var wheelObject = Make("Wheel", panel);
        var spinText = Make("SpinText", panel);
        Make("FreeLabel", spinText);
        Make("GemLabel", spinText, false);
        // Wheel sits under the hidden FreeSpinsPanel, so SpinWheel is not awoken here. Its Awake
        // and Start wait for the first frame after the panel is shown.
        var wheel = wheelObject.AddComponent<SpinWheel>();
        // This sets eight names in wheel order, and Prizes holds the same eight as named sprites,
        // so index i is the same segment in both.
        wheel.prize = new List<string> { "colorball", "6 coin", "Fireball", "10 coin", "ExtraLife", "5 move", "3 coin", "free spin" };
        wheel.Prizes = wheel.prize.Select(Art).ToArray();
        // The second curve reaches 0.8 at half time. Evaluate(0.25) on it gives 0 + 0.8 × 0.25 /
        // 0.5 = 0.4, since the stub interpolates linearly.
        wheel.animationCurves = new List<AnimationCurve>
        {
            new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1)),
            new AnimationCurve(new Keyframe(0, 0), new Keyframe(0.5f, 0.8f), new Keyframe(1, 1)),
        };
        wheel.SpinText = spinText;
        wheel.CloseButton = Make("CloseButton", panel);
        Make("Pointer", panel).AddComponent<TicTicScript>();

        // One hidden GotReward object is both the manager's GotReward1 and the wheel's
        // GotPrizePanel.
        var reward = m.GotReward1 = wheel.GotPrizePanel = Make("GotReward", canvas, false);
        var box = Make("RewardBox", reward);
        Make("RewardTitle", box);
        Make("PrizeImage", box).AddComponent<Image>();
        m.Tutorial = Make("Tutorial", canvas, false);
        m.GemsShop = Make("GemsShop", canvas, false);

        // All four exit-panel fields point at this single object.
        var exit = m.ExitPanel = m.Exitpanel = m.ExitPanel1 = m.Exit_Panel = Make("ExitPanel", canvas, false);
        var rating = Make("Rating", exit);
        Make("RatingTitle", rating);
        Make("YesButton", rating);
        // Emoji2 to Emoji6 sit 60 apart around the centre: i = 2 gives x −120, i = 4 gives 0, i =
        // 6 gives 120. Each has a Text label 32 below it.
        for (int i = 2; i <= 6; i++)
        {
            var slot = Make("Emoji" + i, rating);
            slot.GetComponent<RectTransform>().anchoredPosition = new Vector2(60 * (i - 4), 0);
            var label = Make("EmojiLabel" + i, slot);
            label.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -32);
            label.AddComponent<Text>();
        }
        m.Thnku = Make("Thnku", exit, false);
        m.Main_emoji = Make("MainEmoji", exit, false);
        m.Main_emoji.AddComponent<Image>();
        // Range(2, 5) means start 2, count 5, so emoji2 to emoji6 fill the list and index 0
        // matches Emoji2.
        m.emoji_list = Enumerable.Range(2, 5).Select(i => Art("emoji" + i)).ToList();

        // One panel object serves as both rewarded-video panel fields.
        var ads = m.RewardedVideoAdsPanel = m.RewardedVideoAdsPanel1 = Make("RewardedVideoPanel", canvas, false);
        m.RewardedVideoAdsPanel_TOP_text = Make("PanelTitle", ads).AddComponent<Text>();
        m.RewardeVideoAvailableText = Make("VideoText", ads).AddComponent<Text>();
        // WaitText is a child of VideoText's object, not of the panel.
        Make("WaitText", m.RewardeVideoAvailableText.gameObject).AddComponent<Text>();
        m.WatchRewardedAdsBtn = Make("WatchButton", ads).AddComponent<Button>();
        m.TryAgainAdsBtn = Make("TryAgainButton", ads).AddComponent<Button>();

        var gift = Make("GiftIcon", canvas).AddComponent<GifticonScript>();
        gift.Gift_CardPlay = Make("GiftCard", gift.gameObject);
        gift.Gift_CardPlay.AddComponent<Animator>();

        var logo = Make("MyLogo");
        logo.AddComponent<SpriteRenderer>();
        // The logo is active, so the script is awoken inside AddComponent before it is disabled;
        // it gets no Start or Update until enabled.
        logo.AddComponent<MyLogoChangeScript>().enabled = false;
        Make("Helicopter").AddComponent<Animator>();
        Make("Main Camera");
        m.Music = Make("Music");
        m.Music.AddComponent<AudioSource>();
        Sounds();
        // InitScript and AnimationManager are on active top-level objects, so their Awake sets
        // their static instances during the build.
        Make("InitScript").AddComponent<InitScript>();
        Make("AnimationManager").AddComponent<AnimationManager>();
        Make("RewardGettingTimer").AddComponent<RewardGettingTimer>();

        var dog = Make("Dog");
        dog.AddComponent<SpriteRenderer>();
        dog.AddComponent<Animator>();
        // The sprite is assigned after AddComponent, so DogMovement's Awake, run inside that call,
        // sees the field unset.
        dog.AddComponent<DogMovement>().defaultDogSprite = Art("dog");
    }
}
