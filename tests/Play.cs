using System;
using System.IO;
using System.Linq;
using Microsoft.Data.Sqlite;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Runs the game as the player does, on a save folder of the test's own.
/// </summary>
static class Play
{
    /// <summary>A new save folder holding the packaged database.</summary>
    public static string NewSave()
    {
        string save = Path.Combine(Path.GetTempPath(), "grill-tests", Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(save);
        File.Copy(Path.Combine(AppContext.BaseDirectory, "assets", "guan.sqlite"), Path.Combine(save, "guan.sqlite"));
        return save;
    }

    /// <summary>Runs SQL with $0, $1 ... bound to the values on the save folder's database.</summary>
    public static object Sql(string save, string sql, params object[] values)
    {
        using var connection = new SqliteConnection("Data Source=" + Path.Combine(save, "guan.sqlite") + ";Pooling=False");
        connection.Open();
        using SqliteCommand command = connection.CreateCommand();
        command.CommandText = sql;
        for (int i = 0; i < values.Length; i++) command.Parameters.AddWithValue("$" + i, values[i]);
        return command.ExecuteScalar();
    }

    /// <summary>
    /// Starts the scenes anew, as a new run of the game would, and runs until the title is up.
    /// Past the first launch unless firstLaunch, so the first-round guide stays out of the way.
    /// </summary>
    public static string Start(string save = null, bool online = false, bool firstLaunch = false, float seconds = 7)
    {
        Engine.Reset();
        foreach (Type shared in new[] { typeof(TemDic), typeof(NotificationCenter), typeof(SQLiteMgr) })
            typeof(SimpleSingleton<>).MakeGenericType(shared).GetField("m_Instance", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, null);
        save ??= NewSave();
        Application.persistentDataPath = save;
        if (!firstLaunch && PlayerPrefs.GetString("初始化") == "") PlayerPrefs.SetString("初始化", "3");
        Program.Start(save, online);
        Frames(seconds);
        return save;
    }

    /// <summary>Frames of 1/30 s of game time, as fast as they run.</summary>
    public static void Frames(float seconds)
    {
        for (float t = 0; t < seconds; t += 1 / 30f) Engine.Step(1 / 30f);
    }

    /// <summary>Runs frames until the condition holds, failing after the given seconds; real time runs them at the clock's pace.</summary>
    public static void Until(Func<bool> condition, float seconds = 10, bool real = false)
    {
        for (float t = 0; !condition(); t += 0.1f)
        {
            Assert.True(t < seconds, "timed out");
            if (real) Engine.Wait(0.1);
            else Frames(0.1f);
        }
    }

    public static GameObject Find(string path) => GameObject.Find(path) ?? throw new Exception("no active " + path);

    public static T Get<T>(string path) => Find(path).GetComponent<T>();

    public static void Click(string path) => Assert.True(Engine.Click(path), "nothing to click at " + path);

    /// <summary>From the title to the level select.</summary>
    public static void ToLevelSelect()
    {
        Click("Canvas/Cover/start");
        Frames(0.5f);
    }

    public const string Plates = "Canvas/BBQ/game/grill/plates/";

    /// <summary>Drags a menu food onto a plate and gives the food placed there.</summary>
    public static Ingredients Place(string food, int plate)
    {
        Engine.Drag("Canvas/BBQ/game/" + (GameObject.Find("Canvas/BBQ/game/RightFood/" + food + "_0") != null ? "RightFood/" : "LeftFood/") + food + "_0", Plates + plate);
        return TemDic.instance.ingredients[TemDic.instance.ingredients.Count - 1];
    }

    /// <summary>Cooks a placed food on both sides until it is ready.</summary>
    public static void Cook(Ingredients food, int plate)
    {
        Until(() => food.Status_0 == 2);
        Click(Plates + plate + "/" + food.Gb.name);
        Until(() => food.OK);
    }

    /// <summary>Waits for the first customer, cooks and serves what they ordered, and taps the coin.</summary>
    public static Customer Serve()
    {
        Until(() => TemDic.instance.customers.Count > 0 && TemDic.instance.customers[0].isCome);
        Customer customer = TemDic.instance.customers[0];
        string[] order = customer.food.Split('_');
        Ingredients[] foods = order.Select((food, i) => Place(food, i + 1)).ToArray();
        for (int i = 0; i < order.Length; i++) Cook(foods[i], i + 1);
        for (int i = 0; i < order.Length; i++) Engine.Drag(Plates + (i + 1) + "/" + foods[i].Gb.name, "Canvas/BBQ/game/customers/" + customer.Name);
        Click("Canvas/BBQ/game/customers/" + customer.Name + "/gold(Clone)");
        return customer;
    }

    /// <summary>From the title into a round of the level, its clock started.</summary>
    public static void StartRound(int level)
    {
        ToLevelSelect();
        Click("Canvas/Main/levels/" + level);
        Until(() => Engine.Click("Canvas/BBQ/task"));
    }
}
