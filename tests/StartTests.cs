/*
 * Checks start-up: the loading bar, the cover title drop and pulsing start button, the move to the
 * level select with its music, and first-launch setup in an empty save directory.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class StartTests
{
    [Fact]
    public void LoadingFillsTheBarThenOpensTheGame()
    {
        Play.Start(seconds: 0);
        Slider bar = Play.Get<Slider>("Loading/slider");
        Play.Frames(1);
        // After one second the bar is only partly filled and GameManager does not exist yet.
        Assert.InRange(bar.value, 0.1f, 0.9f);
        Assert.Null(GameObject.Find("GameManager"));
        while (GameObject.Find("Loading") != null) Play.Frames(0.1f);
        // The bar reads full once Loading is gone, and the cover appears a frame later.
        Assert.Equal(1f, bar.value);
        Play.Frames(0.1f);
        Assert.NotNull(GameObject.Find("Canvas/Cover"));
    }

    [Fact]
    public void TitleDropsThenItsStartButtonPulsesAndOpensTheLevelSelect()
    {
        Play.Start(seconds: 0);
        while (GameObject.Find("Canvas/Cover") == null) Play.Frames(0.1f);
        Transform title = Play.Find("Canvas/Cover/title").transform;
        Play.Frames(0.5f);
        // Half a second in, the title still sits at y 650 and the start button has not appeared;
        // by 2.5 seconds the title is at 0.
        Assert.Equal(650f, title.localPosition.y);
        Assert.Null(GameObject.Find("Canvas/Cover/start"));
        Play.Frames(2);
        Assert.Equal(0f, title.localPosition.y);
        // A scale a little under 1 shows the start button mid-pulse.
        Assert.InRange(Play.Find("Canvas/Cover/start").transform.localScale.x, 0.95f, 0.999f);

        Play.ToLevelSelect();
        Assert.Null(GameObject.Find("Canvas/Cover"));
        Assert.NotNull(GameObject.Find("Canvas/Main"));
        AudioSource music = Play.Get<AudioSource>("GameManager");
        Assert.Equal("Sound/封面+关卡", music.clip.name);
        Assert.True(music.isPlaying);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void FirstLaunchCopiesTheDatabaseAndOpensLevelOneWithNoGold()
    {
        // A new directory per run, so the launch finds no database and must copy one.
        string save = Path.Combine(Path.GetTempPath(), "grill-tests", System.Guid.NewGuid().ToString("N"));
        Play.Start(save, firstLaunch: true);
        Assert.True(File.Exists(Path.Combine(save, "guan.sqlite")));
        Assert.Equal("1", PlayerPrefs.GetString("初始化"));
        Play.ToLevelSelect();
        // A fresh save unlocks only level 1 and starts the shop at 0 gold.
        Assert.Equal("Pictures/anniu", Play.Get<Image>("Canvas/Main/levels/1").sprite.name);
        Assert.Null(Play.Get<Image>("Canvas/Main/levels/2").sprite);
        Play.Click("Canvas/Main/shop");
        Assert.Equal("0", Play.Get<Text>("Canvas/Main/shoppanel/gold").text);
        Assert.Empty(Engine.Errors);
    }
}
