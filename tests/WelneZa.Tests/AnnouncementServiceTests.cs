/*
 * Runs FirebaseAnnouncementService against the stub server's Firebase routes, with a UserStore
 * that keeps the refresh token between starts. Start loads the store from a new Kiosk over a new
 * DataAccess, so each call sees what earlier ones saved.
 */
using WelneZa.Models;
using WelneZa.Services.Firebase;
using WelneZa.Stores;
using WelneZa.Util;

namespace WelneZa.Tests;

[Collection("Storage")]
public class AnnouncementServiceTests(StubServerFixture server)
{
    private async Task<(UserStore, FirebaseAnnouncementService)> Start()
    {
        var userStore = new UserStore(new Kiosk(new DataAccess()));
        await userStore.Load();
        return (userStore, new FirebaseAnnouncementService(userStore, "welneza", "stub-key", server.Address + "firebase/"));
    }

    [Fact]
    public async Task SignInReadAndSignOut()
    {
        TestStorage.EmptyKiosk();
        var (userStore, first) = await Start();
        userStore.SetUser(new User { UserName = "guest", Password = "" });
        // Before EnsureSignedIn the service reads an empty list instead of throwing.
        Assert.Empty(await first.ReadCollection());

        await first.EnsureSignedIn();
        List<Announcement> announcements = await first.ReadCollection();

        Assert.Equal(2, announcements.Count);
        Announcement holidays = announcements[0];
        Assert.EndsWith("/announcements/holidays", holidays.Name);
        Assert.Equal(("Feiertage", "Jours fériés", "Giorni festivi"), (holidays.SubjectDE, holidays.SubjectFR, holidays.SubjectIT));
        Assert.Equal("Durante i giorni festivi i giornali escono come al solito.", holidays.BodyIT);
        Assert.Equal(new DateTime(2026, 12, 15, 8, 0, 0, DateTimeKind.Utc), holidays.Date);

        // A restart signs in again with the stored refresh token, so it holds the same account:
        // once the first session deletes it, the second can no longer read.
        var (restartedStore, second) = await Start();
        Assert.NotNull(restartedStore.CurrentUser.FirebaseRefreshToken);
        await second.EnsureSignedIn();
        Assert.Equal(2, (await second.ReadCollection()).Count);

        await first.SignOut();

        // SignOut deleted the shared account, and the stub refuses every token of a deleted
        // account with 401, so the second service's read throws.
        await Assert.ThrowsAsync<HttpRequestException>(second.ReadCollection);
        var (_, third) = await Start();
        // A new start can still sign in and read, so signing out leaves nothing that blocks the
        // next sign-in.
        await third.EnsureSignedIn();
        Assert.Equal(2, (await third.ReadCollection()).Count);
    }
}
