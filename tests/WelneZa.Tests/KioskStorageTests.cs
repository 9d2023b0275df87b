/*
 * Checks that KioskStore and UserStore write through to the kiosk's storage. Each test starts from
 * TestStorage.EmptyKiosk, changes data through the stores, then looks at the Kiosk directly or at
 * a new Kiosk over a new DataAccess, which can only know what was saved.
 */
using LiteDB;
using WelneZa.Models;
using WelneZa.Stores;
using WelneZa.Util;

namespace WelneZa.Tests;

[Collection("Storage")]
public class KioskStorageTests
{
    /// <summary>
    /// Each call builds an equal but separate object, so the equality asserts compare saved values,
    /// not references.
    /// </summary>
    private static Paper NewPaper(string code) => new() { Code = code, Name = "Paper " + code, Type = 1, Lang = "de" };

    private static Issue NewIssue(string code, DateTime date) => new()
    {
        PaperCode = code,
        PaperName = "Paper " + code,
        PaperLang = "de",
        Date = date,
        Description = "Nr. 1",
        Sections = [new IssueSection { SectionName = "Front", Articles = [new IssueSectionArticle { Title = "T", Author = "A", Content = "<p>Text</p>" }] }]
    };

    [Fact]
    public async Task RestartRestoresFavoritesIssuesReadAnnouncementsAndUser()
    {
        Kiosk kiosk = TestStorage.EmptyKiosk();
        var kioskStore = new KioskStore(kiosk);
        var userStore = new UserStore(kiosk);
        await kioskStore.Load();
        await userStore.Load();
        kioskStore.AddFavoritePaper(NewPaper("nzz"));
        kioskStore.AddIssue(NewIssue("nzz", new DateTime(2026, 12, 17)));
        var announcement = new Announcement("doc1", "Betreff", "Sujet", "Oggetto", "Text", "Texte", "Testo", new DateTime(2026, 12, 1, 9, 30, 0));
        kioskStore.MarkAllAnnouncementAsRead([announcement]);
        userStore.SetUser(new User { UserName = "reader@example.org", Password = "hash" });
        userStore.SetUserRefreshToken("refresh-1");

        var restarted = new Kiosk(new DataAccess());
        var kioskStoreAfter = new KioskStore(restarted);
        var userStoreAfter = new UserStore(restarted);
        await kioskStoreAfter.Load();
        await userStoreAfter.Load();

        Assert.Equal(NewPaper("nzz"), Assert.Single(kioskStoreAfter.Favorites));
        Issue issue = Assert.Single(kioskStoreAfter.Issues);
        Assert.Equal(NewIssue("nzz", new DateTime(2026, 12, 17)), issue);
        Assert.Equal("<p>Text</p>", issue.Sections.Single().Articles.Single().Content);
        Assert.Equal(announcement, Assert.Single(kioskStoreAfter.ReadAnnouncements));
        // Setting a user and a refresh token saves both, so the reloaded store is logged in with
        // them.
        Assert.True(userStoreAfter.UserIsLoggedIn);
        Assert.Equal("reader@example.org", userStoreAfter.CurrentUser.UserName);
        Assert.Equal("refresh-1", userStoreAfter.CurrentUser.FirebaseRefreshToken);
    }

    [Fact]
    public async Task IssuesAreStoredOncePerPaperAndDateAndUpdateKeepsTheId()
    {
        Kiosk kiosk = TestStorage.EmptyKiosk();
        var store = new KioskStore(kiosk);
        await store.Load();
        var date = new DateTime(2026, 12, 18);

        // Adding the same paper and date twice stores one issue; six hours later on the same day
        // counts as another date, so two remain.
        store.AddIssue(NewIssue("nzz", date));
        store.AddIssue(NewIssue("nzz", date));
        store.AddIssue(NewIssue("nzz", date.AddHours(6)));
        Assert.Equal(2, kiosk.GetIssues().Count());

        // The id is read after the adds, so the update below must keep it rather than assign a new
        // one.
        ObjectId id = store.GetIssue("nzz", date).IssueId;
        Issue changed = NewIssue("nzz", date);
        changed.Description = "Nr. 2";
        // UpdateIssue finds the stored issue by paper and date and gives the new object its id
        // before saving.
        store.UpdateIssue(changed);
        Assert.Equal(id, changed.IssueId);
        Assert.Equal("Nr. 2", kiosk.GetIssues().Single(i => i.IssueId == id).Description);

        Issue unknown = NewIssue("tdg", date);
        // An issue with no stored match is neither inserted nor given an id.
        store.UpdateIssue(unknown);
        Assert.Null(unknown.IssueId);
        Assert.Equal(2, kiosk.GetIssues().Count());
    }

    [Fact]
    public async Task DeletingIssuesAndFavoritesReachesTheFile()
    {
        Kiosk kiosk = TestStorage.EmptyKiosk();
        var store = new KioskStore(kiosk);
        await store.Load();
        store.AddIssue(NewIssue("nzz", new DateTime(2026, 12, 16)));
        store.AddIssue(NewIssue("nzz", new DateTime(2026, 12, 17)));
        store.AddIssue(NewIssue("tdg", new DateTime(2026, 12, 17)));
        store.AddFavoritePaper(NewPaper("nzz"));
        // The second favorite with the same code is not stored again, so three of the four remain.
        store.AddFavoritePaper(NewPaper("nzz"));
        store.AddFavoritePaper(NewPaper("tdg"));
        store.AddFavoritePaper(NewPaper("cdt"));
        Assert.Equal(3, kiosk.GetFavoritePapers().Count());

        store.DeleteIssue(store.GetIssue("nzz", new DateTime(2026, 12, 16)));
        Assert.Equal(2, kiosk.GetIssues().Count());
        store.DeleteFavoritePaper(store.Favorites.First(p => p.Code == "tdg"));
        // Removing a favorite keeps the order of the others.
        Assert.Equal(["nzz", "cdt"], kiosk.GetFavoritePapers().Select(p => p.Code));

        store.DeleteAllIssues();
        store.DeleteAllFavoritePapers();
        Assert.Empty(store.Issues);
        Assert.Empty(kiosk.GetIssues());
        Assert.Empty(kiosk.GetFavoritePapers());
    }

    [Fact]
    public async Task LogoutRemovesTheStoredUser()
    {
        Kiosk kiosk = TestStorage.EmptyKiosk();
        var userStore = new UserStore(kiosk);
        await userStore.Load();
        Assert.False(userStore.UserIsLoggedIn);
        userStore.SetUser(new User { UserName = "reader@example.org", Password = "hash" });
        int changes = 0;
        userStore.CurrentUserChanged += () => changes++;

        // Logout raises CurrentUserChanged once and clears the user both in the store and in
        // storage.
        userStore.Logout();

        Assert.Equal(1, changes);
        Assert.Null(userStore.CurrentUser);
        Assert.Null(kiosk.GetUser());
    }
}
