using System;
using System.IO;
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
        save ??= firstLaunch ? Path.Combine(Path.GetTempPath(), "grill-tests", Guid.NewGuid().ToString("N")) : NewSave();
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

    public static GameObject Find(string path) => GameObject.Find(path) ?? throw new Exception("no active " + path);

    public static T Get<T>(string path) => Find(path).GetComponent<T>();

    public static void Click(string path) => Assert.True(Engine.Click(path), "nothing to click at " + path);

    /// <summary>From the title to the level select.</summary>
    public static void ToLevelSelect()
    {
        Click("Canvas/Cover/start");
        Frames(0.5f);
    }

    /// <summary>From the title into a round of the level, its clock started.</summary>
    public static void StartRound(int level)
    {
        ToLevelSelect();
        Click("Canvas/Main/levels/" + level);
        Frames(2);
        Click("Canvas/BBQ/task");
    }
}
