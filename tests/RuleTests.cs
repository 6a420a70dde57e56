/*
 * Checks the rules the job tests rest on: how each wheel prize name is turned into a grant, where
 * the wheel stops, what a paid spin costs, the exact one-day limit on the free spin, ad requests
 * on resume, when Escape is ignored, and the second map visit. Each test starts from the state
 * reset by the Play constructor.
 */
using System;
using InitScriptName;
using UnityEngine;
using Xunit;

/// <summary>The rules and branches that the jobs rest on.</summary>
public class RuleTests : Play
{
    /// <summary>
    /// Checks that the named prize, and nothing else, was credited: boost counts, gems, lives and
    /// the label shown; a boost missing from the dictionary counts as 0.
    /// </summary>
    static void AssertGranted(string prize)
    {
        var boosts = InitScript.Instance.Boosts;
        int Boost(BoostType type) => boosts.TryGetValue(type, out int n) ? n : 0;
        Assert.Equal(prize == "colorball" ? 1 : 0, Boost(BoostType.ColorBallBoost));
        Assert.Equal(prize == "Fireball" ? 1 : 0, Boost(BoostType.FireBallBoost));
        Assert.Equal(prize == "5 move" ? 1 : 0, Boost(BoostType.FiveBallsBoost));
        // A name ending in " coin" grants the number before the space, so "6 coin" must give
        // exactly 6 gems; any other name must leave gems at 0.
        Assert.Equal(prize.EndsWith(" coin") ? int.Parse(prize.Split(' ')[0]) : 0, InitScript.Gems);
        Assert.Equal(prize == "ExtraLife" ? 1 : 0, InitScript.Instance.Lives);
        Assert.Equal(prize == "free spin", Obj("FreeLabel").activeSelf && Obj("SpinText").activeSelf);
        // Every prize except a free spin must show GotReward, even a name that grants nothing.
        Assert.Equal(prize != "free spin", Obj("GotReward").activeSelf);
    }

    [Theory]
    [InlineData("colorball")]
    [InlineData("6 coin")]
    [InlineData("Fireball")]
    [InlineData("10 coin")]
    [InlineData("ExtraLife")]
    [InlineData("5 move")]
    [InlineData("3 coin")]
    [InlineData("free spin")]
    [InlineData("fireball")]
    public void EachPrizeNameGrantsItsOwnPrizeOnly(string prize)
    {
        Wheel(prize).clickFreeSprial();
        Engine.Run(17);
        AssertGranted(prize);
    }

    [Fact]
    public void WheelStopsOnTheSlotWhosePrizeItGrants()
    {
        var wheel = Wheel();
        // Starting from 17 degrees checks that the stop is snapped to a slot and does not depend
        // on where the wheel started.
        wheel.transform.eulerAngles = new Vector3(0, 0, 17);
        wheel.clickFreeSprial();
        Engine.Run(17);
        float angle = wheel.transform.eulerAngles.z;
        Assert.Equal(0f, angle % 45, 0.01f);
        // Slots are 45 degrees apart, so a stop at 135 degrees must have granted the prize at
        // index 3.
        AssertGranted(wheel.prize[(int)Math.Round(angle / 45)]);
    }

    [Fact]
    public void SpinAfterTheFreeOneCostsAGemOrOpensTheGemShop()
    {
        var wheel = Wheel("nothing");
        var canvas = Obj("Canvas").GetComponent<CanvasManager>();
        wheel.clickFreeSprial();
        Engine.Run(17);
        // With the free spin used, one gem must pay for the next spin and leave 0.
        InitScript.Gems = 1;
        canvas.freespin();
        wheel.clickFreeSprial();
        Assert.Equal(0, InitScript.Gems);
        Assert.True(wheel.spinning);
        Engine.Run(17);
        canvas.freespin();
        // With no gems and no free spin, the click must close the spin panel and open the gem
        // shop.
        wheel.clickFreeSprial();
        Assert.False(Obj("FreeSpinsPanel").activeSelf);
        Assert.True(Obj("GemsShop").activeSelf);
    }

    [Fact]
    public void FreeSpinDoesNotComeBackBeforeAFullDay()
    {
        Wheel("nothing").clickFreeSprial();
        // The start is backdated to 5 s short of a full day, so two seconds later the free spin
        // must still count as used.
        JobTests.SaveStart(DateTime.Now.AddDays(-1).AddSeconds(5));
        Engine.Run(2);
        Assert.Equal(1, PlayerPrefs.GetInt("SpinUsed"));
        Assert.True(Obj("GemLabel").activeSelf);
    }

    [Fact]
    public void RewardedVideoOfflineThenPolledUntilItLoads()
    {
        Application.internetReachability = NetworkReachability.NotReachable;
        var canvas = Open("map");
        canvas.ClickOnGetCoin();
        Engine.Frame();
        Assert.True(Obj("RewardedVideoPanel").activeSelf);
        Assert.True(Saw("VideoText reads \"Check your internet connection and try again.\""));
        // Offline, the watch button must be hidden by a scale of 0 and the try-again button shown.
        Assert.Equal((0f, 1f), (Obj("WatchButton").transform.localScale.x, Obj("TryAgainButton").transform.localScale.x));
        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        canvas.TryAgain();
        Engine.Frame();
        Assert.Equal((0f, 0f), (Obj("WatchButton").transform.localScale.x, Obj("TryAgainButton").transform.localScale.x));
        // Once online, both buttons stay hidden until the video loads, and within 1.6 s the watch
        // button must appear.
        Engine.Run(1.6f);
        Assert.Equal((1f, 0f), (Obj("WatchButton").transform.localScale.x, Obj("TryAgainButton").transform.localScale.x));
        canvas.WatchRewardedAds();
        Engine.Run(0.3f);
        Assert.Equal(3, InitScript.Gems);
    }

    [Fact]
    public void ResumeRequestsOnlyWhenOnlineAndInterstitialsOnlyWhileFlagged()
    {
        Application.internetReachability = NetworkReachability.NotReachable;
        var canvas = Open("map");
        GoogleMobileAdsDemoScript.instance.interstitial_flag = false;
        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        // A pause must not request anything; only the resume that follows may load the rewarded
        // video, and the interstitial must stay unloaded while its flag is off.
        Engine.Send(canvas.gameObject, "OnApplicationPause", true);
        Engine.Frame();
        Assert.False(GoogleMobileAdsDemoScript.instance.rewardBasedVideo.IsLoaded());
        Engine.Send(canvas.gameObject, "OnApplicationPause", false);
        Engine.Frame();
        Assert.True(GoogleMobileAdsDemoScript.instance.rewardBasedVideo.IsLoaded());
        Assert.False(GoogleMobileAdsDemoScript.instance.interstitial.IsLoaded());
    }

    [Fact]
    public void EscapeIsIgnoredWhileLoadingOrSpinning()
    {
        Open("menu").play(Obj("PlayButton"));
        Engine.Press(KeyCode.Escape);
        Assert.False(Obj("ExitPanel").activeSelf);
        // Escape must also be ignored while the free spins panel is open on the map.
        Open("map").freespin();
        Engine.Press(KeyCode.Escape);
        Assert.False(Obj("ExitPanel").activeSelf);
    }

    [Fact]
    public void LaterMapVisitParksTheHelicopterAndFreesTheLogo()
    {
        Open("map");
        PlayerPrefs.SetInt("sound", 0);
        // Clearing the recorded lines limits the checks to what the second map load records.
        Engine.Said.Clear();
        Scenes.Load("map");
        Assert.True(Obj("MyLogo").GetComponent<MyLogoChangeScript>().enabled);
        Assert.Same(Obj("Main Camera").transform, Obj("Helicopter").transform.parent);
        Assert.True(Saw("Helicopter plays HelicopterMapAnim"));
        Assert.False(Saw("SoundBase sounds helicopter"));
    }

    [Fact]
    public void GiftIconStaysHiddenWhileAdsAreOff()
    {
        // With the "ads" pref at 1 the gift card must stay hidden even after 0.5 s.
        PlayerPrefs.SetInt("ads", 1);
        Open("map");
        Engine.Run(0.5f);
        Assert.False(Obj("GiftCard").activeSelf);
    }
}
