using System;
using System.Collections.Generic;
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One run of the game through the host's player, with its own save folder (GAME_DATA_DIR).
/// A second run on the same folder is a restart of the game.
/// </summary>
public class GameRun
{
    public readonly string dir;
    public readonly StringWriter output = new StringWriter();
    public readonly Player player;

    /// <summary>A start of the game on the folder (a fresh one if none): the run and options in memory are new, as in a new process.</summary>
    public GameRun(string dir = null)
    {
        GC.current = new CC.SaveData();
        GC.option = new CC.SaveOption();
        GC.dictRebirthStoreTotalBuyCount.Clear();
        SaveManager.cloudData = null;
        this.dir = dir ?? Directory.CreateTempSubdirectory("game").FullName;
        Environment.SetEnvironmentVariable("GAME_DATA_DIR", this.dir);
        player = new Player(output);
        player.Start();
    }

    public GameRun Do(params string[] commands)
    {
        foreach (string command in commands) player.Command(command);
        return this;
    }

    public object Call(string target, params string[] args) => player.Call(target, args);
    public static object Value(string path) => Player.Value(path);
    public static string Text(string path) => Value(path).ToString();
    public string Screen => string.Join("\n", player.Screen());

    /// <summary>From the splash to the title's main menu.</summary>
    public static GameRun Title(string dir = null) => new GameRun(dir).Do("wait 3", "tap", "wait 3");

    /// <summary>The new-game wizard in normal mode with the first demon lord and difficulty, up to 2_Defence.</summary>
    public static GameRun NewGame(string dir = null) => Title(dir).Do(NewGameCommands);

    public static readonly string[] NewGameCommands =
    {
        "call pageTitle.OnNext",
        "call pageTitle.OnNext",
        "call pageTitle.SelectNormalBattle",
        "call pageTitle.OnNext",
        "call pageTitle.OnNext",
        "call pageTitle.OnNext",
        "wait 3",
    };

    /// <summary>Quits (PlayerPrefs written, as quitting does) and starts again on the same save folder.</summary>
    public GameRun Restart()
    {
        UnityEngine.PlayerPrefs.Save();
        return Title(dir);
    }
}
