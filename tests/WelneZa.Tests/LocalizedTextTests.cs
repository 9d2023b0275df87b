/*
 * Checks how issue dates and localized format strings render. PaperIssue.ToString names today and
 * yesterday with resource strings, and writes older dates as "dd. MMMM yyyy". Each format key must
 * place the arguments its callers pass.
 */
using WelneZa.Models;
using WelneZa.Resources;

namespace WelneZa.Tests;

public class LocalizedTextTests
{
    [Fact]
    public void IssueDatesOfTodayAndYesterdayAreNamed()
    {
        // Five hours past midnight still counts as today, so only the calendar date matters.
        Assert.Equal(Strings.DateTimeToday, new PaperIssue { Date = DateTime.Today.AddHours(5) }.ToString());
        // A description follows the date text after " - ".
        Assert.Equal(Strings.DateTimeYesterday + " - Nr. 12", new PaperIssue { Date = DateTime.Today.AddDays(-1), Description = "Nr. 12" }.ToString());
        // Expects the English resource value, so this depends on the culture the tests run under.
        Assert.Equal("Today", Strings.DateTimeToday);
        DateTime older = DateTime.Today.AddDays(-2);
        Assert.Equal(older.ToString("dd. MMMM yyyy"), new PaperIssue { Date = older }.ToString());
    }

    [Fact]
    public void FormatStringsTakeTheArgumentsTheirCallersPass()
    {
        Assert.Contains("NZZ 18.12", string.Format(LocalizedStrings.Instance["MenuItemRemoveIssue"], "NZZ", "18.12"));
        Assert.Contains("3", string.Format(LocalizedStrings.Instance["AnnouncementsNewPlural"], 3));
        string narrator = string.Format(LocalizedStrings.Instance["AnnounceNarratorShortcut"], "Ctrl+Shift+W", "Ctrl+Shift+S");
        // The first argument must come before the second in the text.
        Assert.True(narrator.IndexOf("Ctrl+Shift+W") < narrator.IndexOf("Ctrl+Shift+S"));
        foreach (string key in new[] { "MenuItemAddToFavorites", "MenuItemRemoveFavoritePaper", "MessageAddedFavoritePaper", "MessageRemovedFavoritePaper", "ConfirmDeleteSelectedLoadedPaper", "MessageDeletedItem" })
        {
            // Each of these keys takes a single {0} placeholder for the paper name.
            Assert.Contains("NZZ", string.Format(LocalizedStrings.Instance[key], "NZZ"));
        }
    }
}
