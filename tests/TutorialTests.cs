/*
 * Plays the game through a Driver that takes text commands such as "tap X" and "wait N" and
 * returns a text rendering of the screen from "show". Each test creates its own Driver, which the
 * using declaration disposes. The tests check tutorial state both in that rendering and in
 * GameControllerScript fields. The welcome test checks that declining or quitting clears every
 * stage flag. The level test follows the pointing hand by reading its target out of the rendering
 * and tapping it.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The welcome question and the guided first level.</summary>
public class TutorialTests
{
    /// <summary>
    /// Gathers the nine stage flags so that a single Assert.All can require each of them to be
    /// false.
    /// </summary>
    private static bool[] Stages(GameControllerScript game)
    {
        return new[] { game.tutorialStage1, game.tutorialStage2, game.tutorialStage3, game.tutorialStage4, game.tutorialStage5,
            game.tutorialStage6, game.tutorialStage7, game.tutorialStage8, game.tutorialStage9 };
    }

    /// <summary>
    /// Each row is one way out: declining straight away, or accepting, entering level 1 and
    /// confirming the quit from the exit button.
    /// </summary>
    [Theory]
    [InlineData("tap WelcomeNo")]
    [InlineData("tap WelcomeYes", "tap 1", "wait 1", "tap ExitButton", "tap Yes")]
    public void TheWelcomeQuestionsNoOrAQuitEndsTheTutorial(params string[] end)
    {
        using Driver game = new Driver();
        string show = game.Show();
        Assert.Contains("WelcomeQuestion: Do you want to play the tutorial?", show);
        Assert.Contains("hand: points at 1", show);
        Assert.True(game.Game.tutorial);

        game.Run(end);
        show = game.Run("wait 1", "show");
        Assert.DoesNotContain("WelcomePanel", show);
        Assert.DoesNotContain("hand:", show);
        Assert.False(game.Game.tutorial);
        Assert.All(Stages(game.Game), Assert.False);
        Assert.True(game.Game.dailyActive);

        // Entering level 1 again after the tutorial has ended must not show its panel.
        game.Run("tap 1");
        Assert.DoesNotContain("TutorialPanel", game.Show());
    }

    [Fact]
    public void AFreshSaveFollowsTheHandThroughLevelOnesFirstTwoRounds()
    {
        using Driver game = new Driver();
        game.Run("tap WelcomeYes", "tap 1");
        Assert.Contains("TutorialTitle: Spell the name", game.Show());
        Assert.DoesNotContain("HintsPanel", game.Run("tap HintsButton", "show"));
        Assert.Contains("QuitText: The tutorial will stop here.", game.Run("tap ExitButton", "show"));
        game.Run("tap No");

        // Round 1: the hand leads to a wrong last letter and its removal; the player ends it.
        for (int step = 0; step < 20 && !ButtonMovingScript.IS_SOLVED; step++)
        {
            string target = PointedAt(game);
            // When no hand is shown, the tray stone matching the last letter of firstName is
            // tapped. The 20-step cap stops the loop if IS_SOLVED is never set.
            game.Run("tap " + (target ?? game.TrayStone(s => s == LevelControllerScript.firstName.Last().ToString())), "wait 1");
        }
        Assert.Contains("RewardCount: 40", game.Run("wait 3", "show"));
        Assert.Equal(40, game.Game.hintCount);
        Assert.Equal("NextButton", PointedAt(game));

        // Round 2: the hand leads through the three hints and the taps between them.
        game.Run("tap NextButton");
        Assert.Contains("TutorialTitle: Time is running", game.Show());
        // A restart midway starts the guided part again.
        for (int step = 0; step < 3; step++)
            game.Run("tap " + PointedAt(game), "wait 1");
        game.Run("tap PauseButton", "tap PauseRestart", "tap Yes", "wait 1");
        Assert.Contains("TutorialTitle: Time is running", game.Show());
        Assert.Equal("HintsButton", PointedAt(game));
        for (int step = 0; step < 20 && !ButtonMovingScript.IS_SOLVED; step++)
            game.Run("tap " + PointedAt(game), "wait 1");
        game.Run("wait 3");
        Assert.True(ButtonMovingScript.IS_SOLVED);
        Assert.All(Stages(game.Game), Assert.False);
        Assert.Equal(40 - 2 - 2 - 5 - 10 + 3, game.Game.hintCount);
    }

    private static string PointedAt(Driver game)
    {
        string show = game.Show();
        // Takes the text after the first "hand: points at " up to the line end, so "hand: points
        // at NextButton\n" gives "NextButton". Returns null when no hand is shown.
        return show.Contains("hand: points at ") ? show.Split("hand: points at ")[1].Split('\n')[0] : null;
    }
}
