/*
 * Plays the level select through the Play helpers. Each test seeds a save's database, and
 * sometimes its PlayerPrefs, before Play.Start, which resets the engine and loads the game from
 * that save. It then clicks scene paths and checks which objects are active, which sprites and
 * texts show, and what is written back. All checks go through GameObject.Find, so an inactive
 * object counts as absent.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LevelSelectTests
{
    /// <summary>
    /// Counts the Images under a level's stars clone whose sprite is named Pictures/五星;
    /// GetComponentsInChildren skips inactive objects, so hidden stars are not counted.
    /// </summary>
    static int Stars(int level) =>
        Play.Find("Canvas/Main/levels/" + level + "/stars(Clone)").transform.GetComponentsInChildren<Image>().Count(i => i.sprite?.name == "Pictures/五星");

    [Fact]
    public void LevelsOpenUpToMaxLevelWithTheirMedalsAndOpenTheRound()
    {
        string save = Play.NewSave();
        // With MaxLevel 3 and grades tong, yin and jin on levels 1 to 3, the test expects 1, 2 and
        // 3 stars and the Pictures/anniu sprite up to level 3, and level 4 blank.
        Play.Sql(save, "update Game set MaxLevel = $0", 3);
        Play.Sql(save, "update Guanka set Grade = $0 where Name = $1", "tong", "1");
        Play.Sql(save, "update Guanka set Grade = $0 where Name = $1", "yin", "2");
        Play.Sql(save, "update Guanka set Grade = $0 where Name = $1", "jin", "3");
        Play.Start(save);
        Play.ToLevelSelect();
        Assert.Equal("Pictures/anniu", Play.Get<Image>("Canvas/Main/levels/3").sprite?.name);
        Assert.Null(Play.Get<Image>("Canvas/Main/levels/4").sprite);
        Assert.Equal(new[] { 1, 2, 3 }, new[] { Stars(1), Stars(2), Stars(3) });
        Assert.Null(GameObject.Find("Canvas/Main/levels/4/stars(Clone)"));

        // The locked level 4 opens the notice showing the highest open level, 3, and tapping the
        // notice removes it.
        Play.Click("Canvas/Main/levels/4");
        Assert.Equal("3", Play.Get<Text>("Canvas/Main/notice/panel/level").text);
        Play.Click("Canvas/Main/notice");
        Assert.Null(GameObject.Find("Canvas/Main/notice"));

        Transform levels = Play.Find("Canvas/Main/levels").transform;
        Play.Click("Canvas/Main/levels/2");
        // Choosing a level makes only its select child active; after 0.1 s the Main canvas is gone
        // and the round's task shows level 2.
        Assert.True(levels.Find("2").Find("select").gameObject.activeSelf);
        Assert.False(levels.Find("1").Find("select").gameObject.activeSelf);
        Play.Frames(0.1f);
        Assert.Null(GameObject.Find("Canvas/Main"));
        Assert.Equal("2", Play.Get<Text>("Canvas/BBQ/task/level").text);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void ClearNoticeShowsUntilTapped()
    {
        string save = Play.NewSave();
        // Set before the first PlayerPrefs write, so the key lands in this save's
        // PlayerPrefs.json, which the game then reads.
        Application.persistentDataPath = save;
        PlayerPrefs.SetString("通关", "1");
        Play.Start(save);
        Play.ToLevelSelect();
        Assert.Equal("notice/tongguan", Play.Get<Image>("Canvas/Main/notice/panel").sprite.name);
        Assert.Null(GameObject.Find("Canvas/Main/notice/panel/level"));
        Play.Click("Canvas/Main/notice");
        // Tapping turns 1 into 22, and a second start on the same save shows no notice.
        Assert.Equal("22", PlayerPrefs.GetString("通关"));
        Play.Start(save);
        Play.ToLevelSelect();
        Assert.Null(GameObject.Find("Canvas/Main/notice"));
    }

    [Fact]
    public void HomeGoesToTheTitleAndBackToTheSameLevelSelect()
    {
        string save = Play.NewSave();
        Play.Sql(save, "update Game set MaxLevel = $0", 2);
        Play.Start(save);
        Play.ToLevelSelect();
        Play.Click("Canvas/Main/home");
        Play.Frames(0.1f);
        Assert.Null(GameObject.Find("Canvas/Main"));
        // Gives the title time to come up again; the level select must still open level 2 and keep
        // level 1's select child active.
        Play.Frames(3);
        Play.ToLevelSelect();
        Assert.Equal("Pictures/anniu", Play.Get<Image>("Canvas/Main/levels/2").sprite?.name);
        Assert.NotNull(GameObject.Find("Canvas/Main/levels/1/select"));
    }

    [Fact]
    public void MusicButtonMutesAndUnmutesAndTheChoiceHolds()
    {
        Play.Start();
        Play.ToLevelSelect();
        // Captured once, so the later checks run on these same AudioSource instances, after the
        // trip home and after unmuting.
        AudioSource[] sources = Play.Find("GameManager").transform.GetComponentsInChildren<AudioSource>();
        Play.Click("Canvas/Main/music");
        Assert.All(sources, s => Assert.True(s.mute));
        Assert.Equal("Pictures/关闭音乐", Play.Get<Image>("Canvas/Main/music").sprite.name);

        Play.Click("Canvas/Main/home");
        Play.Frames(3);
        Play.ToLevelSelect();
        Assert.All(sources, s => Assert.True(s.mute));
        Assert.Equal("Pictures/关闭音乐", Play.Get<Image>("Canvas/Main/music").sprite.name);

        Play.Click("Canvas/Main/music");
        Assert.All(sources, s => Assert.False(s.mute));
        Assert.Equal("Pictures/音乐", Play.Get<Image>("Canvas/Main/music").sprite.name);
    }

    /// <summary>Starts the game on the save and opens the shop from the level select.</summary>
    static void OpenShop(string save)
    {
        Play.Start(save);
        Play.ToLevelSelect();
        Play.Click("Canvas/Main/shop");
    }

    [Fact]
    public void BuyingTakesThePriceAndStaysBoughtAfterARestart()
    {
        string save = Play.NewSave();
        Play.Sql(save, "update Game set MaxLevel = $0, Gold = $1", 4, 150);
        OpenShop(save);
        Play.Click("Canvas/Main/shoppanel/slots/suanmeitang");
        // 150 gold minus a price of 100 leaves 50; the same 50 and the bought mark after a fresh
        // start show that the purchase was saved.
        Assert.Equal("50", Play.Get<Text>("Canvas/Main/shoppanel/gold").text);
        Assert.NotNull(GameObject.Find("Canvas/Main/shoppanel/slots/suanmeitang/bought"));
        Assert.False(Play.Get<Button>("Canvas/Main/shoppanel/slots/suanmeitang").enabled);
        Play.Click("Canvas/Main/shoppanel/close");
        Assert.Null(GameObject.Find("Canvas/Main/shoppanel"));

        OpenShop(save);
        Assert.Equal("50", Play.Get<Text>("Canvas/Main/shoppanel/gold").text);
        Assert.NotNull(GameObject.Find("Canvas/Main/shoppanel/slots/suanmeitang/bought"));
        Assert.Equal("Pictures/yigoumai", Play.Get<Image>("Canvas/Main/shoppanel/slots/suanmeitang").sprite.name);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void SlotsOpenByMaxLevelAndTooLittleGoldShowsTheNoticeForAMoment()
    {
        string save = Play.NewSave();
        Play.Sql(save, "update Game set MaxLevel = $0, Gold = $1", 7, 200);
        OpenShop(save);
        string[] open = { "shanzi", "suanmeitang", "lvdoutang" }, locked = { "tanhuo", "pijiu" };
        Assert.All(open, s => Assert.Null(GameObject.Find("Canvas/Main/shoppanel/slots/" + s + "/lock")));
        Assert.All(locked, s => Assert.NotNull(GameObject.Find("Canvas/Main/shoppanel/slots/" + s + "/lock")));
        // The lock exists, as checked above, yet Engine.Click reports false for it.
        Assert.False(Engine.Click("Canvas/Main/shoppanel/slots/pijiu/lock"));

        Play.Click("Canvas/Main/shoppanel/slots/lvdoutang");
        Assert.NotNull(GameObject.Find("Canvas/Main/shoppanel/nogold"));
        // SQLite returns integers as long, hence 0L: the refused purchase leaves Buy at 0, and the
        // nogold notice is gone after 1.6 s.
        Assert.Equal(0L, Play.Sql(save, "select Buy from Shop where Name = $0", "lvdoutang"));
        Play.Frames(1.6f);
        Assert.Null(GameObject.Find("Canvas/Main/shoppanel/nogold"));
    }
}
