/*
 * These tests cover the start and the menu through Driver: the language used by a fresh or saved
 * game, tab and swipe navigation, the language buttons, the sound and music switches, the exit
 * question and the speed keys. Several tests run Start again on the same prefs file to show that
 * choices were saved.
 */
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using Xunit;

/// <summary>The start and the menu.</summary>
public class MenuTests
{
    [Fact]
    public void StartShowsTheLevelListInTheMachineLanguageUnlessOneIsSaved()
    {
        // The cultures are changed for this test only and restored in the finally block. Later
        // tests expect the en-GB culture set in Driver, and tests do not run in parallel.
        CultureInfo before = CultureInfo.CurrentUICulture, numbers = CultureInfo.CurrentCulture;
        try
        {
            CultureInfo.CurrentUICulture = CultureInfo.CurrentCulture = new CultureInfo("fr-FR");
            using (Driver fresh = new Driver())
            {
                string show = fresh.Show();
                Assert.Contains("screen: menu, levels", show);
                Assert.Contains("LevelsTitle: Niveaux", show);
                Assert.Contains("1: Niveau 1", show);
                // French labels put a space before the colon.
                Assert.Contains("2: Étoiles : 2", show);
                Assert.Contains("hints: 0   stars: 0", show);
                // "(dim)" marks the languages that are not selected.
                Assert.Contains("Spanish(dim) French Italian(dim)", fresh.Run("tap SettingsTab", "show"));

                // The texts' size factors are written with a decimal point, whatever the machine's numbers.
                Assert.Equal(0.8f, fresh.player.game.Find(fresh.player.game.menuScreens, "InstructionsText").transform.localScale.x);
                Assert.Equal(0.7f, fresh.Game.timerMesh.transform.localScale.x);
                // WelcomeYes opens the tutorial, whose first child also gets its scale from a
                // text.
                fresh.Run("tap WelcomeYes");
                Assert.Equal(0.9f, fresh.Game.tutorialScreen.transform.GetChild(0).localScale.x);
            }
            // A saved Language overrides the French machine culture. Two stars unlock level 2, so
            // it shows its name instead of the stars it needs.
            using (Driver saved = new Driver(new Dictionary<string, object> { ["Language"] = "Italian", ["Hints"] = 12, ["Stars"] = 2 }))
            {
                string show = saved.Show();
                Assert.Contains("1: Livello 1", show);
                Assert.Contains("2: Livello 2", show);
                Assert.Contains("hints: 12   stars: 2", show);
            }
        }
        finally
        {
            CultureInfo.CurrentUICulture = before;
            CultureInfo.CurrentCulture = numbers;
        }
    }

    [Fact]
    public void TabsAndSwipesMoveBetweenTheFiveScreens()
    {
        using Driver game = new Driver();
        Assert.Contains("screen: menu, settings", game.Run("tap SettingsTab", "show"));
        // Swipes run through the order settings, instructions, levels, daily, exit.
        Assert.Contains("screen: menu, instructions", game.Run("swipe left", "show"));
        Assert.Contains("InstructionsTitle: Instructions", game.Show());
        Assert.Contains("screen: menu, levels", game.Run("swipe left", "show"));
        Assert.Contains("screen: menu, daily", game.Run("tap DailyTab", "show"));
        Assert.Contains("screen: menu, exit", game.Run("swipe left", "show"));
        // Exit is the last screen, so a further swipe left stays there.
        Assert.Contains("screen: menu, exit", game.Run("swipe left", "show"));
        Assert.Contains("screen: menu, daily", game.Run("swipe right", "show"));
    }

    [Fact]
    public void LanguageButtonsRelabelEverythingAndTheChoiceIsRestored()
    {
        using Driver game = new Driver();
        Assert.Contains("English German(dim)", game.Run("tap SettingsTab", "show"));
        game.Run("tap Italian");
        Assert.Contains("SoundLabel: Suoni", game.Show());
        Assert.Contains("Spanish(dim) French(dim) Italian ", game.Show());
        // Choosing a language also switches the picture names, not only the labels.
        Assert.Equal("GIRAFFA", LanguageControllerScript.Instance.CURRENT_NAMES[0]);
        Assert.Contains("1: Livello 1", game.Run("tap LevelsTab", "show"));

        game.Start();
        Assert.Contains("1: Livello 1", game.Show());
        Assert.Equal("GIRAFFA", LanguageControllerScript.Instance.CURRENT_NAMES[0]);
        Assert.Contains("French(dim) Italian ", game.Run("tap SettingsTab", "show"));
    }

    [Fact]
    public void SoundAndMusicSwitchesAreSavedAndKeptInStepWithThePauseCopies()
    {
        using Driver game = new Driver();
        game.Run("tap SettingsTab", "tap SoundButton", "tap MusicButton");
        string show = game.Show();
        Assert.Contains("sound: off   music: off", show);
        Assert.Equal(56, game.Game.soundsInPauseMenu.GetComponentInChildren<tk2dSlicedSprite>().spriteId);
        // With sound off, a tab change plays no menu sound.
        Assert.DoesNotContain("sound: menuPositive", game.Run("tap InstructionsTab"));

        game.Start();
        Assert.Contains("sound: off   music: off", game.Show());
        // The music mute is restored from the save on the next run.
        Assert.True(game.Game.mainMusic.mute);
    }

    [Fact]
    public void ExitQuestionNoGoesBackAndYesSavesTheHintsAndQuits()
    {
        using Driver game = new Driver(new Dictionary<string, object> { ["Hints"] = 3 });
        game.Run("tap ExitTab");
        Assert.Contains("ReallyExit: Do you really want to exit?", game.Show());
        Assert.Contains("screen: menu, levels", game.Run("tap NoExit", "show"));
        // The hint count is set directly, to test that exit saves whatever the current count is.
        game.Game.hintCount = 9;
        game.Run("tap ExitTab");
        // Execute returns false for this command, and the application records a quit request.
        Assert.False(game.player.Execute("tap YesExit"));
        Assert.True(Application.quitRequested);
        game.Start();
        Assert.Equal(9, game.Game.hintCount);
    }

    [Fact]
    public void KeypadPlusAndMinusChangeTheGameSpeed()
    {
        using Driver game = new Driver();
        Assert.Contains("speed: x1.2", game.Run("key KeypadPlus", "show"));
        // The speed steps by 0.2: one plus gives 1.2, and two minuses from there give 0.8.
        Assert.Contains("speed: x0.8", game.Run("key KeypadMinus", "key KeypadMinus", "show"));
    }
}
