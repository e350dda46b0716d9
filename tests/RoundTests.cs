/*
 * Plays whole rounds through the Play and Engine helpers and checks what the player sees and what
 * gets saved. The rounds cover the task panel and clock, customer patience and faces, cooking
 * states of placed food, serving, the trash, bought dishes, first-launch guidance, and winning or
 * losing. Most tests build a fresh save with the Save helper, so each test sets its rules as table
 * values before Play.Start loads them. Tests then advance time with Play.Frames, Engine.Wait or
 * Play.Until, and read state from TemDic.instance and from UI objects looked up by hierarchy path.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class RoundTests
{
    /// <summary>A save where level 1 opens rouchuan alone, cooked in no time, with room to play.</summary>
    static string Save(int cookTime = 0, int patient = 60, int time = 100)
    {
        string save = Play.NewSave();
        // Level 99 keeps xiangchang out of level 1, so rouchuan is the only food the round offers;
        // a later test sets this back to 1 to get a second food.
        Play.Sql(save, "update food set Level = $0 where Name = $1", 99, "xiangchang");
        // This applies to every food row, so with the default 0 a placed food turns over to its
        // first cooked state almost at once.
        Play.Sql(save, "update food set CookTime = $0", cookTime);
        // Patience and round time are likewise set for every guke and level row, not just level 1.
        Play.Sql(save, "update guke set Patient = $0", patient);
        Play.Sql(save, "update level set Time = $0", time);
        return save;
    }

    static string Text(string path) => Play.Get<Text>(path).text;

    [Fact]
    public void TaskPanelStartsTheClockAndCustomersComeToThreePlaces()
    {
        string save = Play.NewSave();
        // This test uses NewSave directly rather than Save, so xiangchang stays available and only
        // level "1" gets a 40 second clock.
        Play.Sql(save, "update level set Time = $0 where Name = $1", 40, "1");
        Play.Start(save);
        Play.ToLevelSelect();
        Play.Click("Canvas/Main/levels/1");
        Play.Frames(0.5f);
        // The panel reads its jin, yin and tong targets and level number from the save, half a
        // second after the level button is clicked.
        Assert.Equal(new[] { "90", "60", "30", "1" }, new[] { "targets/jin", "targets/yin", "targets/tong", "level" }.Select(p => Text("Canvas/BBQ/task/" + p)));
        // Engine.Click returns false here, so the panel does not yet take a click at 0.5 seconds;
        // two seconds in, it does and then disappears.
        Assert.False(Engine.Click("Canvas/BBQ/task"));
        Play.Frames(1.5f);
        Play.Click("Canvas/BBQ/task");
        Assert.Null(GameObject.Find("Canvas/BBQ/task"));
        Play.Frames(19);
        // The clock starts when the panel closes: 40 minus the 19 seconds waited is 21, and the
        // range 20 to 22 allows a second of frame slack either way.
        Assert.InRange(int.Parse(Text("UpCanvas/bar/top/time/left")), 20, 22);
        // The part of a customer's name after the underscore is its place, so three customers must
        // stand at places 0, 1 and 2.
        Assert.Equal(new[] { "0", "1", "2" }, TemDic.instance.customers.Select(c => c.Name.Split('_')[1]).OrderBy(n => n));
        // A customer's food string is food names joined by underscores, and each one must be a
        // food this level offers.
        Assert.All(TemDic.instance.customers.SelectMany(c => c.food.Split('_')), f => Assert.Contains(f, new[] { "rouchuan", "xiangchang" }));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void WaitingCustomerLosesHeartsChangesFaceAndLeavesAngry()
    {
        Play.Start(Save(patient: 0));
        Play.StartRound(1);
        // With patience 0 the customer starts losing hearts as soon as it has arrived.
        Play.Until(() => TemDic.instance.customers.Count > 0 && TemDic.instance.customers[0].isCome);
        Customer customer = TemDic.instance.customers[0];
        Image face = customer.gb.GetComponent<Image>();
        string name = "guke/" + customer.Name.Split('_')[0];
        var faces = new System.Collections.Generic.Dictionary<int, string>();
        // Each polled step records the current face sprite under the current Life value, until the
        // customer is removed or 15 real seconds pass.
        Play.Until(() =>
        {
            faces[customer.Life] = face.sprite.name;
            return !TemDic.instance.customers.Contains(customer);
        }, 15, real: true);
        // Faces step down every two hearts: Life 5 and 4 show _0, 3 and 2 show _1, and 1 shows _2.
        Assert.Equal(new[] { name + "_0", name + "_0", name + "_1", name + "_1", name + "_2" }, new[] { 5, 4, 3, 2, 1 }.Select(l => faces[l]));
        Assert.Equal(0, customer.Life);
        Assert.False(customer.LifeGB.activeSelf);
    }

    [Fact]
    public void FoodGoesOnEmptyPlatesOnlyAndCooksSideBySide()
    {
        Play.Start(Save());
        Play.StartRound(1);
        Ingredients food = Play.Place("rouchuan", 1);
        Assert.Equal(food.Gb.transform.parent, Play.Find(Play.Plates + "1").transform);
        // Plate 1 already holds a food, so this second placement is refused and the plate keeps
        // one child.
        Play.Place("rouchuan", 1);
        Assert.Equal(1, Play.Find(Play.Plates + "1").transform.childCount);
        // With fooddragIndex at 1, placement fails even on the empty plate 2; it is put back to 0
        // so the later steps can place food.
        TemDic.instance.fooddragIndex = 1;
        Play.Place("rouchuan", 2);
        Assert.Equal(0, Play.Find(Play.Plates + "2").transform.childCount);
        TemDic.instance.fooddragIndex = 0;

        string path = Play.Plates + "1/" + food.Gb.name;
        // Status_0 tracks the side facing down: 1 swaps the picture to rouchuan_1 with a cooking
        // marker, and 2 adds the done marker.
        Play.Until(() => food.Status_0 == 1);
        Assert.Equal("food/rouchuan_1", Play.Get<Image>(path + "/picture").sprite.name);
        Assert.NotNull(GameObject.Find(path + "/cooking"));
        Play.Until(() => food.Status_0 == 2);
        Assert.NotNull(GameObject.Find(path + "/done"));
        // Clicking a done food sets FZ to 1, and within a tenth of a second the picture is turned
        // 180 degrees.
        Play.Click(path);
        Assert.Equal(1, food.FZ);
        Play.Frames(0.1f);
        Assert.Equal(180f, Play.Find(path + "/picture").transform.localRotation.eulerAngles.z);
        Play.Until(() => food.OK);
        // After the flip, the other side runs through the same states in Status_1 until OK is set
        // and the ready marker shows.
        Assert.Equal(2, food.Status_1);
        Assert.NotNull(GameObject.Find(path + "/ready"));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void SideKeepsItsTimeAcrossFlipsAndDoneFoodBurnsTenSecondsLater()
    {
        string save = Save();
        // xiangchang now appears in level 1 and needs 3 seconds per side, while rouchuan still
        // needs none.
        Play.Sql(save, "update food set Level = $0, CookTime = $1 where Name = $2", 1, 3, "xiangchang");
        Play.Start(save);
        Play.StartRound(1);
        Ingredients quick = Play.Place("rouchuan", 1), slow = Play.Place("xiangchang", 2);
        Engine.Wait(2.5);
        Assert.Equal(0, slow.Status_0);
        // Two clicks flip the slow food away and back, so the same side faces the grill again.
        Play.Click(Play.Plates + "2/" + slow.Gb.name);
        Play.Click(Play.Plates + "2/" + slow.Gb.name);
        // The side keeps its earlier time: 2.5 plus 1.6 is 4.1 seconds, past the 3 needed, while
        // 1.6 alone would not be enough.
        Engine.Wait(1.6);
        Assert.Equal(1, slow.Status_0);

        Assert.Equal(2, quick.Status_0);
        // Left on the grill after turning done, the quick food burns within 12 real seconds, and
        // both sides then read 3.
        Play.Until(() => quick.Status_0 == 3, 12, real: true);
        Assert.Equal(3, quick.Status_1);
        Assert.False(quick.OK);
        Assert.NotNull(GameObject.Find(Play.Plates + "1/" + quick.Gb.name + "/burnt"));
    }

    [Fact]
    public void ServedOrderGivesACoinThatPaysAndAnnouncesTheMedal()
    {
        string save = Save();
        // With these thresholds a single served order earns tong but stays below yin.
        Play.Sql(save, "update level set Tong = $0, Yin = $1, Jin = $2", 10, 100, 200);
        Play.Start(save);
        Play.StartRound(1);
        Play.Until(() => TemDic.instance.customers.Count > 0 && TemDic.instance.customers[0].isCome);
        Customer customer = TemDic.instance.customers[0];
        Ingredients raw = Play.Place("rouchuan", 5);
        // Dropped on a customer, raw food is refused and snaps back onto plate 5 at local position
        // zero.
        Engine.Drag(Play.Plates + "5/" + raw.Gb.name, "Canvas/BBQ/game/customers/" + customer.Name);
        Assert.Equal(Play.Find(Play.Plates + "5").transform, raw.Gb.transform.parent);
        Assert.Equal(Vector3.zero, raw.Gb.transform.localPosition);

        Play.Serve();
        // Each food in the order pays 15, so an order of two foods gives 30 gold.
        int foods = customer.food.Split('_').Length, pay = 15 * foods;
        // The bubble is the customer's child at index foods - 1, and every item in it must show
        // the Pictures/对号 sprite after serving.
        Transform bubble = customer.gb.transform.GetChild(foods - 1);
        Assert.All(Enumerable.Range(0, foods), i => Assert.Equal("Pictures/对号", bubble.GetChild(i).GetComponent<Image>().sprite.name));
        Assert.Equal(pay.ToString(), Text("UpCanvas/bar/top/gold/amount"));
        // Reaching tong shows its notice, and the bar moves on to the yin target of 100 with the
        // yin medal.
        Assert.Equal("notice/huodetong", Play.Get<Image>("UpCanvas/bar/gradenotice").sprite.name);
        Assert.Equal("100", Text("UpCanvas/bar/top/grade/target"));
        Assert.Equal("Pictures/yin", Play.Get<Image>("UpCanvas/bar/top/grade/medal").sprite.name);
        Assert.DoesNotContain(customer, TemDic.instance.customers);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void TrashTakesTheFoodAndItsDropCost()
    {
        Play.Start(Save());
        Play.StartRound(1);
        Ingredients food = Play.Place("rouchuan", 3);
        // Dropping food on the trash removes it from its plate and clears its ingredients slot.
        Engine.Drag(Play.Plates + "3/" + food.Gb.name, "UpCanvas/bar/trash");
        Assert.Equal(0, Play.Find(Play.Plates + "3").transform.childCount);
        Assert.Null(TemDic.instance.ingredients[0]);
        // Each trashed food costs 5, and gold may go below zero, as it does here from 0 to -5.
        Assert.Equal("-5", Text("UpCanvas/bar/top/gold/amount"));
        Assert.Equal("-5", Text("UpCanvas/bar/trash/price"));
    }

    [Fact]
    public void BoughtDishGivesBackPatienceThenRefills()
    {
        string save = Save(patient: 0);
        // Buy set to 1 makes suanmeitang appear as dish1 in the round.
        Play.Sql(save, "update Shop set Buy = $0 where Name = $1", 1, "suanmeitang");
        Play.Start(save);
        Play.StartRound(1);
        Play.Until(() => TemDic.instance.customers.Count > 0 && TemDic.instance.customers[0].isCome);
        Customer customer = TemDic.instance.customers[0];
        // Patience 0 lets hearts fall quickly, so Life reaches 2 within 8 real seconds.
        Play.Until(() => customer.Life == 2, 8, real: true);
        string dish = "Canvas/BBQ/game/dishes/dish1";
        Engine.Drag(dish, "Canvas/BBQ/game/customers/" + customer.Name);
        // The dish gives back one heart, and the face returns to _1, the face that Life 3 shows in
        // the patience test.
        Assert.Equal(3, customer.Life);
        Assert.EndsWith("_1", customer.gb.GetComponent<Image>().sprite.name);
        // GetComponentsInChildren includes the LifeGB transform itself, so one is subtracted to
        // count three heart icons.
        Assert.Equal(3, customer.LifeGB.transform.GetComponentsInChildren<Transform>().Length - 1);
        // A second drag during the cooldown changes nothing.
        Engine.Drag(dish, "Canvas/BBQ/game/customers/" + customer.Name);
        Assert.Equal(3, customer.Life);
        Play.Frames(2);
        // Two seconds into the cooldown the ring is partly filled, and 5.2 seconds after use the
        // cooldown object is gone.
        Assert.InRange(Play.Get<Image>(dish + "/cd/ring").fillAmount, 0.3f, 0.5f);
        Play.Frames(3.2f);
        Assert.Null(GameObject.Find(dish + "/cd"));
    }

    [Fact]
    public void DishFollowsThePointerAndGoesBackToItsPlace()
    {
        string save = Save();
        Play.Sql(save, "update Shop set Buy = $0 where Name = $1", 1, "suanmeitang");
        Play.Start(save);
        Play.ToLevelSelect();
        Play.Click("Canvas/Main/levels/1");
        Play.Frames(0.5f);
        string dish = "Canvas/BBQ/game/dishes/dish1";
        // No customer yet: the dish comes back from anywhere.
        Engine.Drag(dish, "Canvas/BBQ/game/grill");
        // With no customer present, the dish is dropped over the grill and returns to local
        // position zero.
        RectTransform rect = (RectTransform)Play.Find(dish).transform;
        Assert.Equal(Vector3.zero, rect.localPosition);

        DishDrag drag = rect.GetComponent<DishDrag>();
        // The centre of the screen in the dish's own coordinates moves against the dish.
        var centre = new Vector2(Screen.width / 2f, Screen.height / 2f);
        var moved = new Vector2(centre.x + 40, centre.y - 30);
        // Converts the fixed screen centre into the dish's local space; the null camera matches a
        // screen-space overlay canvas.
        Vector2 Centre() { RectTransformUtility.ScreenPointToLocalPointInRectangle(rect, centre, null, out Vector2 p); return p; }
        Vector2 home = Centre();
        drag.OnBeginDrag(new PointerEventData { position = centre, pointerEnter = rect.gameObject });
        drag.OnDrag(new PointerEventData { position = moved, pointerEnter = rect.gameObject });
        // Dragging by (+40, -30) moves the dish by that much, so the fixed centre shifts by (-40,
        // +30) in the dish's own coordinates.
        Assert.Equal(home - new Vector2(40, -30), Centre());
        drag.OnEndDrag(new PointerEventData { position = moved });
        // Ending the drag returns the dish home, so the centre maps back to its starting local
        // point.
        Assert.Equal(home, Centre());
    }

    [Fact]
    public void FirstRoundShowsTheDragThenTheServe()
    {
        Play.Start(Save(), firstLaunch: true);
        Play.StartRound(1);
        Play.Frames(0.1f);
        // On a first launch the round stops time while a hand points at the rouchuan button.
        Assert.Equal(0f, Time.timeScale);
        Assert.NotNull(GameObject.Find("Canvas/BBQ/game/RightFood/rouchuan_0/hand"));
        Play.Frames(4.2f);
        // After 4.2 seconds the 初始化 preference moves from "1" to "2", time resumes and the hand is
        // removed.
        Assert.Equal("2", PlayerPrefs.GetString("初始化"));
        Assert.Equal(1f, Time.timeScale);
        Assert.Null(GameObject.Find("Canvas/BBQ/game/RightFood/rouchuan_0/hand"));

        Play.Until(() => TemDic.instance.customers.Count > 0 && TemDic.instance.customers[0].isCome);
        Ingredients food = Play.Place("rouchuan", 1);
        Play.Until(() => food.Status_0 == 2);
        Play.Click(Play.Plates + "1/" + food.Gb.name);
        Play.Until(() => food.OK);
        // When the first food becomes ready, time stops again and the food is lifted under BBQ;
        // 4.2 seconds later it is back on plate 1 and the preference reads "3".
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal("BBQ", food.Gb.transform.parent.name);
        Play.Frames(4.2f);
        Assert.Equal("1", food.Gb.transform.parent.name);
        Assert.Equal("3", PlayerPrefs.GetString("初始化"));
        Assert.Equal(1f, Time.timeScale);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void JinEndsTheRoundAndTheWinIsSaved()
    {
        string save = Save();
        // All three thresholds are 10, so a single served order reaches jin at once.
        Play.Sql(save, "update level set Tong = $0, Yin = $0, Jin = $0", 10);
        Play.Start(save);
        Play.StartRound(1);
        Play.Serve();
        Assert.Equal("notice/huodejin", Play.Get<Image>("UpCanvas/bar/gradenotice").sprite.name);
        // The win panel appears about two seconds after jin is reached.
        Play.Frames(2.2f);
        Assert.Equal("notice/jin", Play.Get<Image>("Canvas/BBQ/result/win/medal").sprite.name);
        int gold = int.Parse(Text("Canvas/BBQ/result/win/gold"));
        Play.Click("Canvas/BBQ/result");
        // Clicking the result unlocks level 2, saves the gold shown on the panel and records jin
        // for level "1"; SQLite integers come back as long.
        Assert.Equal(2L, Play.Sql(save, "select MaxLevel from Game"));
        Assert.Equal((long)gold, Play.Sql(save, "select Gold from Game"));
        Assert.Equal("jin", Play.Sql(save, "select Grade from Guanka where Name = $0", "1"));
        Assert.Null(GameObject.Find("UpCanvas/bar"));
        Play.Frames(0.1f);
        Assert.Equal("Pictures/anniu", Play.Get<Image>("Canvas/Main/levels/2").sprite.name);
        // Three star images with sprites under level 1 show the jin result on the level select.
        Assert.Equal(3, Play.Find("Canvas/Main/levels/1/stars(Clone)").transform.GetComponentsInChildren<Image>().Count(i => i.sprite != null));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void WinOnTheLastLevelKeepsTheBetterMedalAndMarksTheGameCleared()
    {
        string save = Save(time: 40);
        // Only rouchuan is offered, so Play.Serve can fill any order on level 16.
        Play.Sql(save, "update food set Level = $0 where Name <> $1", 99, "rouchuan");
        // The high yin and jin targets leave this round at tong, below the jin already saved for
        // level 16.
        Play.Sql(save, "update level set Tong = $0, Yin = $1, Jin = $2", 10, 1000, 2000);
        Play.Sql(save, "update Game set MaxLevel = $0", 16);
        Play.Sql(save, "update Guanka set Grade = $0 where Name = $1", "jin", "16");
        Play.Start(save);
        Play.StartRound(16);
        Play.Serve();
        // The 40 second clock runs out, so the award offer comes first and must be closed before
        // the win panel shows.
        Play.Until(() => GameObject.Find("UpCanvas/bar/award/shine") != null, 30);
        Play.Click("UpCanvas/bar/award/close");
        Play.Until(() => GameObject.Find("Canvas/BBQ/result/win") != null, 30);
        Play.Click("Canvas/BBQ/result");
        // On the last level MaxLevel stays 16, the better saved jin grade is kept, and 通关 is set
        // to "1".
        Assert.Equal(16L, Play.Sql(save, "select MaxLevel from Game"));
        Assert.Equal("jin", Play.Sql(save, "select Grade from Guanka where Name = $0", "16"));
        Assert.Equal("1", PlayerPrefs.GetString("通关"));
    }

    [Fact]
    public void LostRoundRetriesOrGoesBack()
    {
        Play.Start(Save(time: 2), online: true);
        Play.StartRound(1);
        // A 2 second clock runs out well within 5.5 seconds, and the round is lost because nothing
        // was served.
        Play.Frames(5.5f);
        Assert.Null(GameObject.Find("Canvas/BBQ/result/win"));
        Play.Click("UpCanvas/bar/award/close");
        Play.Click("Canvas/BBQ/result/lose/retry");
        // Retry reopens the round with its task panel, which needs about two seconds before it
        // takes a click.
        Play.Frames(2);
        Play.Click("Canvas/BBQ/task");
        Play.Frames(3.5f);
        Play.Click("Canvas/BBQ/result/lose/back");
        Play.Frames(0.1f);
        Assert.Null(GameObject.Find("Canvas/BBQ"));
        Assert.NotNull(GameObject.Find("Canvas/Main"));
        Assert.Null(GameObject.Find("UpCanvas/bar"));
        // The loss leaves MaxLevel at 1 in the database under Application.persistentDataPath.
        Assert.Equal(1L, Play.Sql(Application.persistentDataPath, "select MaxLevel from Game"));
        Assert.Empty(Engine.Errors);
    }
}
