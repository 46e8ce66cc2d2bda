using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the example's scene on a PlayerPrefs file of its own and drives it with the start
/// command's typed commands.
/// </summary>
public sealed class Driver : IDisposable
{
    public readonly string prefs = Path.Combine(Path.GetTempPath(), "quiz-test-" + Guid.NewGuid().ToString("N") + ".json");

    static Driver()
    {
        // The machine's language picks the texts of a fresh save: English unless a test says so.
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.DefaultThreadCurrentUICulture = new CultureInfo("en-GB");
    }
    public Player player;
    private StringWriter output;

    public Driver(Dictionary<string, object> saved = null)
    {
        if (saved != null)
            File.WriteAllText(prefs, JsonSerializer.Serialize(saved));
        Start();
    }

    /// <summary>
    /// A save where the photo's level is open at the photo's round, level 1 passed (no tutorial),
    /// and that round started from the level list.
    /// </summary>
    public static Driver AtPhoto(int photo, int hints = 0)
    {
        int level = (photo - 1) / 5 + 1;
        Driver game = new Driver(new Dictionary<string, object> { ["levelsStatus"] = "4", ["Stars"] = 2 * (level - 1),
            ["currentStatus"] = level + "," + ((photo - 1) % 5), ["Hints"] = hints });
        game.TapLevel(level);
        return game;
    }

    /// <summary>Scrolls the level list until the level's button is on screen, then taps it.</summary>
    public void TapLevel(int level)
    {
        GameObject button = player.game.Find(player.game.levelList, level.ToString());
        for (int i = 0; i < 30 && !player.Visible(button); i++)
            Run("drag up");
        Run("tap " + level, "wait 0.5");
    }

    /// <summary>A new run of the program on the same saved file.</summary>
    public void Start()
    {
        PlayerPrefs.Load(prefs);
        UnityEngine.Random.InitState(7);
        output = new StringWriter();
        player = new Player(new GameScene(), output);
        player.Start();
    }

    public GameControllerScript Game
    {
        get { return GameControllerScript.Instance; }
    }

    public LevelControllerScript Levels
    {
        get { return player.game.levels; }
    }

    /// <summary>Runs the commands and returns what they printed; a script error fails the test.</summary>
    public string Run(params string[] commands)
    {
        int start = output.GetStringBuilder().Length;
        foreach (string command in commands)
            player.Execute(command);
        Assert.Empty(player.game.scene.errors);
        return output.ToString().Substring(start);
    }

    public string Show()
    {
        return Run("show");
    }

    /// <summary>Taps the tray stones that spell the round's name.</summary>
    public void Solve()
    {
        foreach (string letter in LevelControllerScript.NameStones(LevelControllerScript.firstName, LevelControllerScript.secondName))
            Run("tap " + TrayStone(s => s == letter));
        Run("wait 1");
    }

    /// <summary>Fills every slot with stones the name does not use.</summary>
    public void FillWrong()
    {
        string name = LevelControllerScript.firstName + LevelControllerScript.secondName;
        Run("tap " + TrayStone(s => !name.Contains(s)));
        for (int i = 1; i < LevelControllerScript.NameStones(LevelControllerScript.firstName, LevelControllerScript.secondName).Count; i++)
            Run("tap " + TrayStone(s => true));
        Run("wait 1");
    }

    public string TrayStone(Func<string, bool> letter)
    {
        return player.game.stones.First(s => s.IsInStarter() && s.CanBeClicked() && letter(s.GetComponentInChildren<tk2dTextMesh>().text)).name;
    }

    public void Dispose()
    {
        File.Delete(prefs);
    }
}
