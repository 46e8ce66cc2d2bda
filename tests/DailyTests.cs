/*
 * These tests drive the daily challenge through Driver. Each test seeds a save as a dictionary of
 * PlayerPrefs keys, opens the daily tab, plays rounds with Solve and simulated waits, and then
 * checks the printed show text, the game's hint count, the saved keys and the scheduled
 * notifications. Ready supplies the common start state, so only the saved daily progress changes
 * between tests.
 */
using System;
using System.Collections.Generic;
using Assets.SimpleAndroidNotifications;
using UnityEngine;
using Xunit;

/// <summary>The daily challenge and its reminder.</summary>
public class DailyTests
{
    /// <summary>
    /// Level 1 counts as passed here, with two stars saved. The progress value is stored under
    /// DailyProgress, so rounds up to that number are treated as already paid.
    /// </summary>
    private static Driver Ready(int progress = 0)
    {
        Driver game = new Driver(new Dictionary<string, object> { ["levelsStatus"] = "4", ["Stars"] = 2, ["DailyProgress"] = progress });
        game.Run("tap DailyTab");
        return game;
    }

    private static int Now()
    {
        // Returns the current time as whole seconds since 1970, the same scale the tests read from
        // DailyTimer.
        return (int)(DateTime.Now - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalSeconds;
    }

    [Fact]
    public void ADailyOfFiveRoundsPaysOneToFiveHintsThenWaitsAndRemindsAfter23Hours()
    {
        using Driver game = Ready();
        Assert.Contains("DailyButton: Get hints", game.Show());
        game.Run("tap DailyButton");
        Assert.Contains("screen: round 1 of 5 (daily challenge)", game.Show());
        Assert.Contains("LevelLabel: Daily challenge", game.Show());
        for (int round = 1; round <= 5; round++)
        {
            game.Solve();
            game.Run("wait 3");
            // After each solved round, the bottom table's child at index round (1 to 5) must be
            // fully opaque.
            Assert.Equal(1f, game.player.game.levels.bottomTable.transform.GetChild(round).GetComponent<tk2dSlicedSprite>().color.a);
            if (round < 5)
                game.Run("tap NextButton");
        }
        string show = game.Run("wait 6", "show");
        Assert.Contains("CompletedCount: 5", show);
        // Takes the text between "TimeBonusCount: " and the next newline. For example,
        // "TimeBonusCount: 4\n" gives 4.
        int bonus = int.Parse(show.Split("TimeBonusCount: ")[1].Split('\n')[0]);
        // Rounds pay 1 to 5 hints, so five rounds give 1+2+3+4+5 = 15, plus the time bonus.
        Assert.Equal(15 + bonus, game.Game.hintCount);

        game.Run("tap CompletedContinue", "wait 2");
        show = game.Show();
        Assert.Contains("screen: menu, daily", show);
        // Some real seconds pass between finishing and showing, so a countdown of 23 hours may
        // already read 22:59:5x.
        Assert.Matches("DailyButton: Ready in (22:59:5.|23:00:00)", show);
        // 23 hours is 82800 seconds. The range allows up to ten seconds between setting the timer
        // and reading the clock here.
        Assert.InRange(PlayerPrefs.GetInt("DailyTimer", 0) - Now(), 82790, 82800);
        // The default of -1 makes a missing key fail, instead of looking like the reset value 0.
        Assert.Equal(0, PlayerPrefs.GetInt("DailyProgress", -1));
        (TimeSpan delay, string title, string message) = Assert.Single(NotificationManager.scheduled);
        Assert.Equal((TimeSpan.FromHours(23), "Daily challenge", "Your daily challenge is ready!"), (delay, title, message));
    }

    [Fact]
    public void ADailyIsRefusedWhileItsCooldownRunsAndAfterASwipe()
    {
        // The cooldown ends one hour (3600 seconds) from now, so tapping the button must leave the
        // menu in place and show about 01:00:00.
        using (Driver waiting = new Driver(new Dictionary<string, object> { ["levelsStatus"] = "4", ["DailyTimer"] = Now() + 3600 }))
        {
            waiting.Run("tap DailyTab", "tap DailyButton");
            string show = waiting.Show();
            Assert.Contains("screen: menu, daily", show);
            Assert.Matches("DailyButton: Ready in (00:59:5.|01:00:00)", show);
        }
        using Driver swiped = Ready();
        // A swipe that starts on the button moves to the levels screen, and the daily is not
        // started.
        swiped.Run("press DailyButton", "swipe right", "release DailyButton");
        Assert.Contains("screen: menu, levels", swiped.Show());
        Assert.False(swiped.Levels.isDaily);
    }

    [Fact]
    public void ATimeOutEndsTheDailyWithAContinueButtonBetweenTwoLevelTimeOuts()
    {
        using Driver game = Ready();
        game.Run("tap LevelsTab");
        game.TapLevel(2);
        // A plain level 2 times out first (92 seconds covers the 1:30 timer) and is quit, so the
        // later checks show what a daily time-out changes.
        game.Run("wait 92", "tap ExitButton", "tap Yes", "wait 1", "tap DailyTab");
        string show = game.Run("tap DailyButton", "wait 92", "show");
        // A daily time-out offers Continue and no Restart.
        Assert.Contains("ContinueButton", show);
        Assert.DoesNotContain("Restart", show);
        game.Run("tap ContinueButton", "wait 2");
        Assert.Contains("screen: menu, daily", game.Show());
        Assert.False(game.Game.dailyActive);
        // Ending the daily through a time-out schedules exactly one reminder.
        Assert.Single(NotificationManager.scheduled);

        game.Run("tap LevelsTab");
        game.TapLevel(2);
        // After the daily, a plain level's time-out shows Restart again and no Continue.
        show = game.Run("wait 92", "show");
        Assert.Contains("RestartButton: Restart", show);
        Assert.DoesNotContain("ContinueButton", show);
    }

    [Fact]
    public void ARoundAtOrBelowTheSavedProgressPaysNothingAndAQuitLeavesTheDailyOpen()
    {
        using Driver game = Ready(progress: 2);
        game.Run("tap DailyButton");
        // With saved progress 2, rounds 1 and 2 pay nothing, and round 3 pays its 3 hints.
        for (int round = 1; round <= 3; round++)
        {
            game.Solve();
            string show = game.Run("wait 3", "show");
            if (round <= 2)
                Assert.DoesNotContain("RewardCount", show);
            else
                Assert.Contains("RewardCount: 3", show);
            if (round < 3)
                game.Run("tap NextButton");
        }
        Assert.Equal(3, game.Game.hintCount);
        // The saved progress moves up to the highest round solved, 3.
        Assert.Equal(3, PlayerPrefs.GetInt("DailyProgress", 0));

        // Quitting in the middle of the daily keeps it active, resets the button label and
        // schedules no reminder.
        game.Run("tap PauseButton", "tap PauseMenu", "tap Yes", "wait 1");
        Assert.Contains("DailyButton: Get hints", game.Show());
        Assert.True(game.Game.dailyActive);
        Assert.Empty(NotificationManager.scheduled);
    }
}
