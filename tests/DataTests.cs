/*
 * These tests load the text configuration asset once and use reflection to check its string-array
 * fields, picture names and license entries. The rules checked are six entries per text, a
 * positive scale after the '~' parsed with invariant numbers, names that fit two rows of nine
 * cells and at most twelve stones, and license marks that separate photos with their own credit
 * from the others.
 */
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>Texts and picture names: the rules the rounds rest on.</summary>
public class DataTests
{
    /// <summary>
    /// Shared by all the tests in this class. A missing asset would make the cast give null, and
    /// the tests would then fail on first use.
    /// </summary>
    private static readonly TextConfigData data = (TextConfigData)Resources.Load("Configs/_configTexts", typeof(TextConfigData));

    private static string[] Texts(string field)
    {
        // Reads a public field by name. A misspelled name makes GetField return null, and the
        // GetValue call then throws.
        return (string[])typeof(TextConfigData).GetField(field).GetValue(data);
    }

    [Fact]
    public void EveryTextIsFilledForEveryLanguage()
    {
        Assert.Equal(6, data._iTotalSupportLanguages);
        Assert.Equal(74, data._iTotalTexts);
        // _sLicenses is left out because it holds one entry per photo (320), not one per language.
        FieldInfo[] texts = typeof(TextConfigData).GetFields().Where(f => f.FieldType == typeof(string[]) && f.Name != "_sLicenses").ToArray();
        Assert.Equal(73, texts.Length);
        foreach (FieldInfo field in texts)
            Assert.All((string[])field.GetValue(data), text => Assert.False(string.IsNullOrWhiteSpace(text), field.Name));
        // Each text must have exactly one entry for each of the six languages.
        Assert.All(texts, field => Assert.Equal(6, ((string[])field.GetValue(data)).Length));
    }

    [Fact]
    public void TheScaleAfterTheTildeParsesWhereTheCodeReadsItAndRawTextsHoldNoMarks()
    {
        string[] scaled = { "_sGetHints", "_sReadyIn", "_sFillInTheRightPlace", "_sFillInTheRightTextInside", "_sFillInTheWrong",
            "_sFillInTheWrongTextInside", "_sTryToFinishOnYourOwn", "_sUseHints", "_sUseHintsTextInside", "_sTimeIsTheEssence",
            "_sTimeIsTheEssenceTextInside" };
        foreach (string text in scaled.SelectMany(Texts))
            Assert.True(float.TryParse(text.Split('~')[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float scale) && scale > 0f, text);

        // Shown as they are: no line-break mark in these, and neither mark in the credits and notification.
        string[] unbroken = { "_sFillInTheRightPlace", "_sFillInTheWrong", "_sUseHints", "_sUseHintsTextInside", "_sTimeIsTheEssence",
            "_sTimeIsTheEssenceTextInside" };
        Assert.All(unbroken.SelectMany(Texts), text => Assert.DoesNotContain("/n", text));
        string[] raw = { "_sShutterstock", "_sPixabay", "_sSherlockHolmes", "_sGulfOfSuez", "_sNotificationHeader", "_sNotificationMessage" };
        // The pattern rejects both the tilde and the "/n" mark.
        Assert.All(raw.SelectMany(Texts), text => Assert.DoesNotMatch("~|/n", text));
    }

    [Fact]
    public void EveryNameFitsARoundInEveryLanguage()
    {
        Assert.Equal(320, data._PictureNames.Length);
        foreach (string name in data._PictureNames.SelectMany(p => p.languages))
        {
            // Only capital letters, accented capitals, Ñ, apostrophes and spaces are allowed.
            Assert.Matches("^[A-ZÀ-ÞÑ' ]+$", name);
            LevelControllerScript.SplitName(name, out string first, out string second);
            // Each row holds at most nine cells.
            Assert.True(LevelControllerScript.Cells(first) <= 9 && LevelControllerScript.Cells(second) <= 9, name);
            // Twelve is the tray size, matching the twelve tray stones counted in RoundTests.
            Assert.True(LevelControllerScript.NameStones(first, second).Count <= 12, name);
        }
        // The tutorial's two names: one word of 6 to 9 letters.
        Assert.All(data._PictureNames.Take(2).SelectMany(p => p.languages), name => Assert.Matches("^[A-ZÀ-ÞÑ]{6,9}$", name));
    }

    [Fact]
    public void EachLicenseEntryTakesTheBranchItsPhotoNeeds()
    {
        // These are 1-based photo numbers whose license entry contains neither "p" nor "s". The
        // Contains checks are case-sensitive.
        int[] credited = { 17, 51, 92, 111, 138, 154, 202, 204, 208, 210, 247, 248, 253, 265, 319 };
        Assert.Equal(320, data._sLicenses.Length);
        for (int photo = 1; photo <= 320; photo++)
        {
            string license = data._sLicenses[photo - 1];
            bool ownCredit = !license.Contains("p") && !license.Contains("s");
            Assert.Equal(credited.Contains(photo), ownCredit);
        }
        // Indexes are photo minus one: index 16 is photo 17, and 264 and 318 are photos 265 and
        // 319, all on the credited list.
        Assert.Equal("SHERLOCK", data._PictureNames[16].languages[0]);
        Assert.Equal("GO", data._PictureNames[264].languages[0]);
        Assert.Equal("GULF OF SUEZ", data._PictureNames[318].languages[0]);
    }
}
