/*
 * Drives ApiService over HTTP against the stub server's /api/ routes, then saves a downloaded
 * issue through KioskStore and reads it back. The Storage collection makes xUnit run these tests
 * one at a time with the others that share the kiosk's storage.
 */
using System.Net;
using System.Net.Sockets;
using WelneZa.Models;
using WelneZa.Resources;
using WelneZa.Services;
using WelneZa.Stores;
using WelneZa.Util;

namespace WelneZa.Tests;

[Collection("Storage")]
public class ApiServiceTests(StubServerFixture server)
{
    private ApiService NewApi() => new(server.Address + "api/");

    [Fact]
    public async Task LoginAsGuestAsUserAndWithAWrongPassword()
    {
        // The stub accepts a login only when the user name is listed in data/users.txt with
        // exactly the hash sent; a wrong hash gets status 0, which Login turns into false.
        Assert.True(await NewApi().Login());
        Assert.True(await NewApi().Login("reader@example.org", EncryptionHelper.GenerateHash("password")));
        Assert.False(await NewApi().Login("reader@example.org", EncryptionHelper.GenerateHash("wrong")));
    }

    [Fact]
    public async Task PaperListWithDatesThenAnIssueIsDownloadedStoredAndFoundAfterAReload()
    {
        ApiService api = NewApi();
        Assert.True(await api.Login());

        List<Paper> papers = (await api.GetPaperList()).ToList();

        Assert.Equal(["de", "fr", "it"], papers.Select(p => p.Lang));
        Paper paper = papers[0];
        // The stub dates each issue today minus its daysAgo, so this paper lists today and
        // yesterday, newest first.
        Assert.Equal([DateTime.Today, DateTime.Today.AddDays(-1)], paper.IssueDates.Select(d => d.Date));
        Assert.Equal(Strings.DateTimeToday + " - Nr. 295", paper.IssueDates[0].ToString());
        Assert.All(papers, p => Assert.True(p.IssueDates.SequenceEqual(p.IssueDates.OrderByDescending(d => d.Date))));

        PaperIssue latest = paper.IssueDates[0];
        Issue issue = await api.GetIssue(paper.Name, paper.Code, paper.Lang, latest.Date, latest.Description);
        Assert.Equal(("Der Morgenbote", "morgenbote", "de", DateTime.Today, "Nr. 295"), (issue.PaperName, issue.PaperCode, issue.PaperLang, issue.Date, issue.Description));
        Assert.Equal(["Schweiz", "Sport"], issue.Sections.Select(s => s.SectionName));
        Assert.All(issue.Sections, s => Assert.Equal(2, s.Articles.Count));
        Assert.StartsWith("<p>", issue.Sections[0].Articles[0].Content);

        // The issue goes into a freshly emptied kiosk and is then looked up through a new Kiosk
        // over a new DataAccess, so it can only come from storage, not memory.
        var store = new KioskStore(TestStorage.EmptyKiosk());
        await store.Load();
        store.AddIssue(issue);
        var reloaded = new KioskStore(new Kiosk(new DataAccess()));
        await reloaded.Load();
        Issue found = reloaded.GetIssue(paper.Code, latest.Date);
        Assert.Equal(issue.Sections, found.Sections);
    }

    [Fact]
    public async Task LogoutEndsTheSession()
    {
        ApiService api = NewApi();
        Assert.True(await api.Login());
        Assert.NotEmpty(await api.GetPaperList());

        Assert.True(await api.Logout());

        // After logout the stub no longer knows the sid cookie and answers 401, which both calls
        // raise as HttpRequestException.
        await Assert.ThrowsAsync<HttpRequestException>(api.GetPaperList);
        await Assert.ThrowsAsync<HttpRequestException>(() => api.GetIssue("Der Morgenbote", "morgenbote", "de", DateTime.Today, null));
    }

    [Fact]
    public async Task AServerThatDoesNotAnswerGivesHttpRequestException()
    {
        // Port 0 picks a free port; stopping the listener leaves nothing there, so the connection
        // is refused.
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        int port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();

        await Assert.ThrowsAsync<HttpRequestException>(() => new ApiService($"http://127.0.0.1:{port}/api/").Login());
    }
}
