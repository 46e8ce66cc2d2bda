/*
 * These tests cover the level list and a level's life cycle through Driver. They check locked and
 * unlocked levels, scrolling, round and level rewards, pause, restart and quit, and persistence.
 * Several tests call Start again on the same prefs file to show that stars, hints, statuses and
 * round progress survive a new run. The remaining tests call SaveLevelStatuses and LoadLevelStatus
 * directly.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The level list, rewards and progress, pause, restart and quit.</summary>
public class LevelTests
{
    [Fact]
    public void ALockedLevelIsRefusedWithTheLockedSound()
    {
        using Driver game = new Driver();
        // WelcomeNo declines the opening question on a fresh save. Level 2 is still locked, so the
        // tap only plays a sound.
        string heard = game.Run("tap WelcomeNo", "tap 2");
        Assert.Contains("sound: levelLocked", heard);
        Assert.Contains("screen: menu, levels", game.Show());
        // A locked level shows the stars it needs: level n needs 2×(n−1), so level 2 needs 2 and
        // level 30 needs 58.
        Assert.Contains("2: Stars: 2", game.Show());
    }

    [Fact]
    public void TheLevelListScrollsByAVerticalDragOnTheLevelsScreen()
    {
        using Driver game = new Driver();
        // The two leading spaces keep "  1: " from matching labels such as "11: ".
        Assert.DoesNotContain("  30:", game.Show());
        string show = game.Run("drag up", "drag up", "drag up", "drag up", "drag up", "show");
        Assert.Contains("  30: Stars: 58", show);
        Assert.DoesNotContain("  1: ", show);
        // A finger held still on a button leaves the list where it is.
        float held = game.player.game.levelList.transform.position.y;
        // Holding a button without moving the finger must not scroll the list.
        game.Run("press 30", "wait 1", "release 30");
        Assert.Equal(held, game.player.game.levelList.transform.position.y);
        game.Run("tap SettingsTab");
        float y = game.player.game.levelList.transform.position.y;
        // A drag on the settings screen must not move the level list.
        game.Run("drag down", "tap LevelsTab");
        Assert.Equal(y, game.player.game.levelList.transform.position.y);
    }

    [Fact]
    public void ALevelPlayedToItsEndPaysItsStarsAndTimeBonusAndUnlocksTheNextLevelForGood()
    {
        using Driver game = Driver.AtPhoto(6);
        for (int round = 1; round <= 5; round++)
        {
            game.Solve();
            if (round < 5)
                game.Run("wait 2", "tap NextButton");
        }
        string show = game.Run("wait 6", "show");
        Assert.Contains("panels: CompletedPanel", show);
        Assert.Contains("CompletedCount: 2", show);
        Assert.Contains("TimeBonusCount: 5", show);
        // This is 14 hints in total, including the 5 from TimeBonusCount, and 378 shows the same
        // total after a restart.
        Assert.Equal(3 + 6 + 5, game.Game.hintCount);
        // The pause menu's restart does nothing once the level is completed.
        Assert.Contains("PauseRestart does not respond", game.Run("tap PauseButton", "tap PauseRestart", "tap Resume"));

        Assert.Contains("sound: levelUnlocked", game.Run("tap CompletedContinue", "wait 1"));
        show = game.Show();
        Assert.Contains("screen: menu, levels", show);
        Assert.Contains("stars: 4", show);
        Assert.Contains("2: Completed", show);
        Assert.Contains("3: Level 3", show);
        // Level 3 opens at 4 stars, while level 4 still needs 2×3 = 6.
        Assert.Contains("4: Stars: 6", show);

        // Start reloads the same prefs file, so everything checked below was saved.
        game.Start();
        show = game.Show();
        Assert.Contains("hints: 14   stars: 4", show);
        Assert.Contains("2: Completed", show);
        Assert.Contains("3: Level 3", show);
    }

    [Fact]
    public void ARoundRewardReachesTheHintCountThroughItsFlyingIcon()
    {
        using Driver game = Driver.AtPhoto(7);
        game.Solve();
        Assert.Contains("RewardCount: 3", game.Show());
        // The reward is shown at once, but the count only rises when the flying icon arrives
        // during the following wait.
        Assert.Equal(0, game.Game.hintCount);
        Assert.Contains("sound: hintSound", game.Run("wait 3"));
        Assert.Contains("hints: 3", game.Show());
        Assert.Equal(3, PlayerPrefs.GetInt("Hints", 0));
    }

    [Fact]
    public void PauseHoldsTheTimerUntilResumed()
    {
        using Driver game = Driver.AtPhoto(6);
        string show = game.Run("tap PauseButton", "show");
        Assert.Contains("panels: PausePanel", show);
        string timer = game.player.game.timer.text;
        // The first four characters after "timer: " (such as "1:30") must not change during five
        // seconds of pause.
        Assert.Equal(timer, game.Run("wait 5", "show").Split("timer: ")[1].Substring(0, 4));
        game.Run("tap Resume", "wait 3");
        Assert.DoesNotContain("PausePanel", game.Show());
        Assert.NotEqual(timer, game.player.game.timer.text);
    }

    [Fact]
    public void RestartFromThePauseMenuAsksThenPlaysTheRoundAgain()
    {
        using Driver game = Driver.AtPhoto(6);
        game.Run("tap " + game.TrayStone(s => s == "S"), "wait 10", "tap PauseButton");
        // Taps on buttons behind the pause panel are refused.
        Assert.Contains("HintsButton is behind PausePanel", game.Run("tap HintsButton"));
        game.Run("tap PauseRestart");
        string show = game.Show();
        Assert.Contains("RestartTitle: Restart the round?", show);
        Assert.Contains("panels: PausePanel, AskPanel", show);
        Assert.Contains("Resume is behind AskPanel", game.Run("tap Resume"));
        // No keeps the round as it was, with the S still in slot 1.
        Assert.Contains("row 1: 1=S", game.Run("tap No", "show"));
        show = game.Run("tap PauseRestart", "tap Yes", "show");
        Assert.DoesNotContain("AskPanel", show);
        Assert.DoesNotContain("PausePanel", show);
        // Yes restarts the round with a full timer and an empty row.
        Assert.Contains("timer: 1:30", show);
        Assert.Contains("row 1: 1=_", show);
    }

    [Fact]
    public void QuitToTheMenuKeepsTheProgressOfTheLevel()
    {
        using Driver game = Driver.AtPhoto(6);
        game.Solve();
        game.Run("wait 2", "tap NextButton");
        game.Solve();
        game.Run("wait 3", "tap PauseButton", "tap PauseMenu");
        Assert.Contains("QuitText: This round will be lost. / Are you sure?", game.Show());
        game.Run("tap Yes", "wait 1");
        Assert.Contains("screen: menu, levels", game.Show());
        Assert.Contains("hints: 3", game.Show());

        game.Start();
        game.TapLevel(2);
        // Two rounds were solved before the quit, so level 2 reopens at round 3.
        Assert.Contains("screen: round 3 of 5", game.Show());
        Assert.Equal("COLOSSEUM", LevelControllerScript.firstName);
    }

    [Fact]
    public void LevelStatusesSurviveASaveAndLoad()
    {
        using Driver game = new Driver();
        // The numbers 0, 2, 4, 6 and 8 are passed to LoadLevelStatus in the same order. Only
        // status and progress are compared.
        List<LevelDataScript> levels = new List<LevelDataScript>
        {
            new LevelDataScript(LevelStatusEnum.PASSED, 0, null),
            new LevelDataScript(LevelStatusEnum.UNLOCKED, 2, null, 0),
            new LevelDataScript(LevelStatusEnum.UNLOCKED, 4, null, 1),
            new LevelDataScript(LevelStatusEnum.UNLOCKED, 6, null, 2),
            new LevelDataScript(LevelStatusEnum.LOCKED, 8, null),
        };
        game.Game.SaveLevelStatuses(levels);
        List<LevelDataScript> loaded = game.Game.LoadLevelStatus(new[] { 0, 2, 4, 6, 8 });
        Assert.Equal(levels.Select(l => (l.LevelStatus, l.Progress)), loaded.Select(l => (l.LevelStatus, l.Progress)));
        // Level 1 is PASSED in this save, so the tutorial is off.
        Assert.False(game.Game.tutorial);

        // A fresh save: level 1 open at its start, the rest by the stars, and the tutorial on.
        PlayerPrefs.SetString("levelsStatus", "1");
        loaded = game.Game.LoadLevelStatus(new[] { 0, 2, 4 });
        Assert.Equal(new[] { LevelStatusEnum.UNLOCKED, LevelStatusEnum.LOCKED, LevelStatusEnum.LOCKED }, loaded.Select(l => l.LevelStatus));
        Assert.True(game.Game.tutorial && game.Game.tutorialStage9);
    }

    [Fact]
    public void APassedLevelPlayedAgainPaysNothingTwice()
    {
        using Driver game = new Driver(new Dictionary<string, object> { ["levelsStatus"] = "4,4", ["Stars"] = 2 });
        game.TapLevel(2);
        Assert.Contains("screen: round 1 of 5", game.Show());
        for (int round = 1; round <= 5; round++)
        {
            game.Solve();
            game.Run("wait 4");
            Assert.DoesNotContain("RewardCount", game.Show());
            if (round < 5)
                game.Run("tap NextButton");
        }
        Assert.Contains("panels: CompletedPanel", game.Run("wait 5", "show"));
        game.Run("tap CompletedContinue", "wait 1");
        Assert.Contains("hints: 0   stars: 2", game.Show());
    }
}
