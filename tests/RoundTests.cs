/*
 * These tests play single rounds through Driver. They cover solving and wrong answers, taking
 * stones back, time-outs and restarts, the three hint tiers and their costs, the photo credit, and
 * how names split into rows. Checks read the show text and the static state in
 * LevelControllerScript and ButtonMovingScript. In firstWord and secondWord, -1 marks an empty
 * cell and -2 a cell locked by a hint.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>A round, its hints and the photo credit.</summary>
public class RoundTests
{
    [Fact]
    public void ARoundIsSolvedByTappingItsStones()
    {
        using Driver game = Driver.AtPhoto(6);
        string show = game.Show();
        Assert.Contains("screen: round 1 of 5", show);
        Assert.Contains("timer: 1:30", show);
        Assert.Equal("SUSHI", LevelControllerScript.firstName);
        // A round starts with twelve tray stones.
        Assert.Equal(12, game.player.game.stones.Count(s => s.IsInStarter()));

        game.Solve();
        show = game.Show();
        Assert.True(ButtonMovingScript.IS_SOLVED);
        Assert.Contains("panels: CorrectPanel", show);
        Assert.Contains("row 1: 1=S 2=U 3=S 4=H 5=I", show);
        // After a solve the tray listing is empty.
        Assert.Contains("stones: \n", show);
    }

    [Fact]
    public void AFullWrongAnswerShowsTheWrongAnswerPanel()
    {
        using Driver game = Driver.AtPhoto(6);
        game.FillWrong();
        Assert.Contains("panels: WrongPanel", game.Show());
        Assert.False(ButtonMovingScript.IS_SOLVED);

        // With every slot full, a tray stone stays where it is.
        game.Run("tap " + game.TrayStone(s => true), "wait 1");
        // Five slots are full, so 12 − 5 = 7 stones stay in the tray, including the one just
        // tapped.
        Assert.Equal(7, game.player.game.stones.Count(s => s.IsInStarter()));
    }

    [Fact]
    public void AStoneIsTakenBackFromEachRow()
    {
        using Driver game = Driver.AtPhoto(31);
        Assert.Equal(("GOLDEN", "GATE"), (LevelControllerScript.firstName, LevelControllerScript.secondName));
        // The seventh letter overflows into row 2, whose first slot is numbered 10.
        foreach (char letter in "GOLDENG")
            game.Run("tap " + game.TrayStone(s => s == letter.ToString()));
        Assert.Contains("row 1: 1=G 2=O 3=L 4=D 5=E 6=N", game.Show());
        Assert.Contains("row 2: 10=G 11=_ 12=_ 13=_", game.Show());

        // Tapping a filled slot sends its stone back to the tray and empties that slot.
        string show = game.Run("tap 10", "tap 2", "show");
        Assert.Contains("row 1: 1=G 2=_ 3=L", show);
        Assert.Contains("row 2: 10=_ 11=_", show);
        Assert.Equal(new[] { -1, -1, -1, -1 }, ButtonMovingScript.secondWord);

        // The next stone goes to the first free slot again.
        game.Run("tap " + game.TrayStone(s => s == "O"));
        Assert.Contains("row 1: 1=G 2=O 3=L", game.Show());
    }

    [Fact]
    public void TheTimeRunsOutAndTheRestartButtonPlaysTheRoundAgain()
    {
        using Driver game = Driver.AtPhoto(6);
        // After 81 of 90 seconds, 9 remain, and the warning sound starts.
        Assert.Contains("sound: heartBeat", game.Run("wait 81"));
        Assert.Contains("timer: 0:09", game.Show());
        // At 92 seconds the time is up, and the stones leave the tray.
        string show = game.Run("wait 11", "show");
        Assert.Contains("sound: gameOver", show);
        Assert.Contains("TimeOutTitle: Time's up!", show);
        Assert.Contains("RestartButton: Restart", show);
        Assert.DoesNotContain("ContinueButton", show);
        Assert.Contains("stones: \n", show);

        show = game.Run("tap RestartButton", "show");
        Assert.DoesNotContain("TimeOutTitle", show);
        Assert.Contains("timer: 1:30", show);
        Assert.Equal("SUSHI", LevelControllerScript.firstName);
        Assert.Equal(12, game.player.game.stones.Count(s => s.IsInStarter()));
    }

    [Fact]
    public void TheFirstHintRevealsALetterForTwoHints()
    {
        using Driver game = Driver.AtPhoto(6, hints: 20);
        Assert.Contains("panels: HintsPanel", game.Run("tap HintsButton", "show"));
        game.Run("tap Hint1", "wait 2");
        Assert.Contains("row 1: 1=S 2=_", game.Show());
        // The first hint costs two: 20 − 2 = 18, and the new count is saved at once.
        Assert.Equal(18, game.Game.hintCount);
        Assert.Equal(-2, ButtonMovingScript.firstWord[0]);
        Assert.Equal(18, PlayerPrefsInt("Hints"));

        // A right stone of two letters is kept; the hint goes to the first free slot after it.
        using Driver apostrophe = Driver.AtPhoto(25, hints: 20);
        foreach (string letter in LevelControllerScript.NameStones(LevelControllerScript.firstName, ""))
            apostrophe.Run("tap " + apostrophe.TrayStone(s => s == letter));
        apostrophe.Run("tap HintsButton", "tap Hint1", "wait 2");
        Assert.Contains("9='S", apostrophe.Show());
        Assert.Contains("row 2: 10=P 11=_", apostrophe.Show());
        // The 'S stone placed by the player is not marked as locked by the hint.
        Assert.NotEqual(-2, ButtonMovingScript.firstWord[8]);
    }

    [Fact]
    public void TheSecondHintSendsWrongStonesBackAndLocksRightOnes()
    {
        using Driver game = Driver.AtPhoto(6, hints: 20);
        // One right stone (S) and one stone that is not in the name are placed.
        game.Run("tap " + game.TrayStone(s => s == "S"), "tap " + game.TrayStone(s => !"SUHI".Contains(s)));
        game.Run("tap HintsButton", "tap Hint2", "wait 1");
        Assert.Contains("row 1: 1=S 2=_", game.Show());
        Assert.Equal(new[] { -2, -1, -1, -1, -1 }, ButtonMovingScript.firstWord);
        // The second hint costs five: 20 − 5 = 15.
        Assert.Equal(15, game.Game.hintCount);
        // Only the wrong stone returns, so the tray has 12 − 1 = 11 stones.
        Assert.Equal(11, game.player.game.stones.Count(s => s.IsInStarter()));
    }

    [Fact]
    public void TheThirdHintSolvesAllAndClosesTheHints()
    {
        using Driver game = Driver.AtPhoto(6, hints: 20);
        game.Run("tap HintsButton", "tap Hint3", "wait 3");
        string show = game.Show();
        Assert.True(ButtonMovingScript.IS_SOLVED);
        Assert.Contains("row 1: 1=S 2=U 3=S 4=H 5=I", show);
        Assert.DoesNotContain("HintsPanel", show);
        // The third hint costs ten: 20 − 10 = 10.
        Assert.Equal(10, game.Game.hintCount);
        // After the solve, the HintsButton is still listed, but tapping it does not reopen the
        // panel.
        Assert.Contains("HintsButton", game.Run("tap HintsButton", "show").Split("buttons:")[1]);
        Assert.False(game.Levels.hintsPanel.activeSelf);
    }

    [Fact]
    public void AHintIsRefusedForWantOfHints()
    {
        using Driver game = Driver.AtPhoto(6, hints: 1);
        // With one hint, even the cheapest tier (two) cannot be paid, so all three tiers are off.
        Assert.Contains("Hint1(off) Hint2(off) Hint3(off)", game.Run("tap HintsButton", "show"));
        Assert.Contains("Hint1 does not respond", game.Run("tap Hint1"));
        Assert.Equal(1, game.Game.hintCount);
        Assert.Contains("row 1: 1=_", game.Show());
    }

    [Fact]
    public void TheCreditPanelShowsThePhotosOwnCreditOrItsSource()
    {
        using (Driver sherlock = Driver.AtPhoto(17))
        {
            Assert.Equal("SHERLOCK", LevelControllerScript.firstName);
            Assert.Contains("CreditPanel: Sherlock Holmes - the photo carries its own credit.", sherlock.Run("tap CreditButton", "show"));
            // Tapping the credit panel closes it.
            Assert.DoesNotContain("CreditPanel", sherlock.Run("tap CreditPanel", "show"));
        }
        using Driver pixabay = Driver.AtPhoto(7);
        Assert.Contains("CreditPanel: Photo: Pixabay", pixabay.Run("tap CreditButton", "show"));
    }

    [Fact]
    public void NamesSplitIntoRowsWithSpacesAndApostrophesInTheirCells()
    {
        LevelControllerScript.SplitName("DULCE DE LECHE", out string first, out string second);
        // "DULCE DE" fits the nine-cell first row (eight cells with the space), so "LECHE" goes to
        // row 2.
        Assert.Equal(("DULCE DE", "LECHE"), (first, second));
        LevelControllerScript.SplitName("LAS VEGAS", out first, out second);
        // "LAS VEGAS" is exactly nine cells, so it stays on one row and the second row is empty.
        Assert.Equal(("LAS VEGAS", ""), (first, second));
        LevelControllerScript.SplitName("SHEPHERD'S PIE", out first, out second);
        Assert.Equal(("SHEPHERD'S", "PIE"), (first, second));
        // An apostrophe joins the next letter into one stone, so "PIE'S" gives four stones.
        Assert.Equal(new[] { "P", "I", "E", "'S" }, LevelControllerScript.NameStones("PIE'S", ""));

        using Driver space = Driver.AtPhoto(12);
        Assert.Equal("TAJ MAHAL", LevelControllerScript.firstName);
        // A space takes a cell (cell 4 here) but gets no stone.
        Assert.Contains("row 1: 1=_ 2=_ 3=_ (space) 5=_", space.Show());
        space.Solve();
        Assert.True(ButtonMovingScript.IS_SOLVED);

        using Driver apostrophe = Driver.AtPhoto(25);
        Assert.Contains("'S", apostrophe.Show().Split("stones:")[1]);
        apostrophe.Solve();
        Assert.True(ButtonMovingScript.IS_SOLVED);
        Assert.Contains("row 1: 1=S 2=H 3=E 4=P 5=H 6=E 7=R 8=D 9='S", apostrophe.Show());
    }

    private static int PlayerPrefsInt(string key)
    {
        // The default of -1 makes a missing key fail the test, instead of reading as a count.
        return PlayerPrefs.GetInt(key, -1);
    }
}
