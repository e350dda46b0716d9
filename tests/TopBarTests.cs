/*
 * Checks the top bar during a round: targets, gold and the clock, the pause menu, the clock shake
 * and the award offer, and ads shown online. Ad starts are counted by subscribing to
 * Vungle.onAdStartedEvent and incrementing the static started field, which the tests reset and
 * then read.
 */
using UnityEngine;
using Xunit;

public class TopBarTests
{
    static string Text(string path) => Play.Get<UnityEngine.UI.Text>(path).text;

    static string Save(int time)
    {
        string save = Play.NewSave();
        Play.Sql(save, "update level set Time = $0", time);
        return save;
    }

    /// <summary>
    /// Shared by every test in this class, so callers set it to zero before counting.
    /// </summary>
    static int started;

    /// <summary>
    /// Each call adds another handler to the event.
    /// </summary>
    static void CountAds() => Vungle.onAdStartedEvent += placement => started++;

    [Fact]
    public void BarShowsTargetGoldAndTimeThenHidesWhenTheRoundIsLeft()
    {
        Play.Start(Save(60));
        Play.StartRound(1);
        Play.Frames(2.1f);
        // At 2.1 seconds the bar shows the tong target 30, no gold, and 58 of the 60 seconds.
        Assert.Equal("30", Text("UpCanvas/bar/top/grade/target"));
        Assert.Equal("Pictures/tong", Play.Get<UnityEngine.UI.Image>("UpCanvas/bar/top/grade/medal").sprite.name);
        Assert.Equal("0", Text("UpCanvas/bar/top/gold/amount"));
        Assert.Equal("58", Text("UpCanvas/bar/top/time/left"));
        Play.Click("UpCanvas/bar/top/pause");
        // Quitting from the pause menu removes the bar at once.
        Play.Click("UpCanvas/bar/pausemenu/menu/quit");
        Assert.Null(GameObject.Find("UpCanvas/bar"));
    }

    [Fact]
    public void PauseStopsClockAndCookingAndContinueKeepsTheCookingTime()
    {
        string save = Save(60);
        Play.Sql(save, "update food set CookTime = $0", 3);
        Play.Start(save);
        Play.StartRound(1);
        Ingredients food = Play.Place("rouchuan", 1);
        Engine.Wait(1.5);
        Play.Click("UpCanvas/bar/top/pause");
        Assert.Equal(0f, Time.timeScale);
        string left = Text("UpCanvas/bar/top/time/left");
        Engine.Wait(2);
        Assert.Equal(left, Text("UpCanvas/bar/top/time/left"));
        // The food cooked 1.5 seconds before the pause, and 2 paused seconds did not advance it
        // past the 3 needed.
        Assert.Equal(0, food.Status_0);
        Play.Click("UpCanvas/bar/pausemenu/menu/continue");
        Assert.Equal(1f, Time.timeScale);
        Engine.Wait(1.7);
        // After continuing, 1.5 plus 1.7 is 3.2 seconds of cooking, enough for Status_0 to reach
        // 1.
        Assert.Equal(1, food.Status_0);

        Play.Click("UpCanvas/bar/top/pause");
        Play.Click("UpCanvas/bar/pausemenu/menu/quit");
        // Quitting while paused restores the time scale before the level select opens.
        Assert.Equal(1f, Time.timeScale);
        Play.Frames(0.1f);
        Assert.NotNull(GameObject.Find("Canvas/Main"));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void ClockShakesThenTheOfferPausesAndClosingResumes()
    {
        Play.Start(Save(27));
        Play.StartRound(1);
        Play.Frames(3.5f);
        // With 27 seconds, the clock is shaking by 3.5 seconds in.
        Assert.True(TemDic.instance.isShake);
        Assert.NotEqual(0f, Play.Find("UpCanvas/bar/top/time/clock").transform.localRotation.eulerAngles.z);
        Play.Until(() => GameObject.Find("UpCanvas/bar/award") != null, 5);
        // The award offer stops time when it appears, and its shine shows after about a second.
        Assert.Equal(0f, Time.timeScale);
        Play.Frames(1.1f);
        Assert.NotNull(GameObject.Find("UpCanvas/bar/award/shine"));
        Play.Click("UpCanvas/bar/award/close");
        Assert.Null(GameObject.Find("UpCanvas/bar/award"));
        Assert.Equal(1f, Time.timeScale);
    }

    /// <summary>Plays a round until the award offer has grown in, takes it, and gives the time left before.</summary>
    static int TakeTheOffer(bool online)
    {
        Play.Start(Save(27), online);
        CountAds();
        started = 0;
        Play.StartRound(1);
        Play.Until(() => GameObject.Find("UpCanvas/bar/award/shine") != null, 10);
        // The time left is read before the offer is taken, so callers can compare against it.
        int left = TemDic.instance.Time;
        Play.Click("UpCanvas/bar/award/offer");
        return left;
    }

    [Fact]
    public void TakingTheOfferOnlinePlaysTheAwardAdForFifteenSeconds()
    {
        int left = TakeTheOffer(online: true);
        Assert.Equal(1, started);
        Assert.Equal(0f, Time.timeScale);
        // Time stays frozen while the award ad plays, and after 3.1 seconds play resumes with 15
        // seconds added.
        Assert.Equal(left, TemDic.instance.Time);
        Play.Frames(3.1f);
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(left + 15, TemDic.instance.Time);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void TakingTheOfferOfflineJustResumes()
    {
        int left = TakeTheOffer(online: false);
        Assert.Equal(0, started);
        Assert.Equal(1f, Time.timeScale);
        Play.Frames(0.5f);
        // Offline no ad starts and play resumes at once, so half a second later the clock has lost
        // at most one second.
        Assert.InRange(TemDic.instance.Time, left - 1, left);
    }

    [Fact]
    public void LevelSelectShowsAnInterstitialOnlineButNotOnTheFirstLaunch()
    {
        Play.Start(online: true, firstLaunch: true);
        Play.ToLevelSelect();
        Assert.Equal(1f, Time.timeScale);
        // On a first launch, opening the level select shows no interstitial and leaves time
        // running.
        Assert.Null(TemDic.instance.ad);

        Play.Start(online: true);
        Play.ToLevelSelect();
        Assert.Equal(0f, Time.timeScale);
        // On a later online launch the interstitial stops time and TemDic.instance.ad holds
        // "scene" until it ends about two seconds later.
        Assert.Equal("scene", TemDic.instance.ad);
        Play.Frames(2.1f);
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal("", TemDic.instance.ad);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void AdTestButtonPlaysTheAwardAdOnlineOnly()
    {
        Play.Start();
        CountAds();
        started = 0;
        Play.Click("AdTest/ad");
        // Offline the button starts no ad.
        Assert.Equal(0, started);

        Play.Start(online: true);
        CountAds();
        Play.Click("AdTest/ad");
        // Online it starts one award ad, which stops time until about three seconds later.
        Assert.Equal(1, started);
        Assert.Equal(0f, Time.timeScale);
        Play.Frames(3.1f);
        Assert.Equal(1f, Time.timeScale);
        Assert.Empty(Engine.Errors);
    }
}
