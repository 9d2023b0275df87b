using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using System.Xml.Serialization;
using WelneZa.Models;
using WelneZa.Models.Serialize;

namespace WelneZa.Services;

/// <summary>
/// The e-paper XML API over HTTP. One instance serves the whole program: the session cookie that
/// Login receives serves the later calls until Logout. Transport, timeout and XML failures reach
/// callers as HttpRequestException.
/// </summary>
public class ApiService : IApiService
{
    private const int StatusOk = 1;
    private readonly HttpClient _client;

    public ApiService(string baseAddress)
    {
        _client = new HttpClient(new HttpClientHandler { CookieContainer = new CookieContainer() })
        {
            BaseAddress = new Uri(baseAddress),
            Timeout = TimeSpan.FromSeconds(30)
        };
    }

    public async Task<bool> Login(string user = "guest", string hash = "")
    {
        ApiResponse response = await Get<ApiResponse>($"login?user={Uri.EscapeDataString(user)}&hash={Uri.EscapeDataString(hash ?? "")}");
        return response.Status == StatusOk;
    }

    public async Task<bool> Logout()
    {
        ApiResponse response = await Get<ApiResponse>("logout");
        return response.Status == StatusOk;
    }

    /// <summary>
    /// Each paper comes with its issue dates, newest first.
    /// </summary>
    public async Task<IEnumerable<Paper>> GetPaperList()
    {
        PaperResponse response = await GetOk<PaperResponse>("papers");
        foreach (Paper paper in response.Papers)
        {
            paper.IssueDates = (await GetPaperIssueList(paper.Code)).ToList();
        }
        return response.Papers;
    }

    public async Task<IEnumerable<PaperIssue>> GetPaperIssueList(string paperCode)
    {
        PaperIssueResponse response = await GetOk<PaperIssueResponse>($"issues?code={Uri.EscapeDataString(paperCode)}");
        return response.PaperIssues.OrderByDescending(i => i.Date);
    }

    /// <summary>
    /// The XML holds only the sections; the rest of the issue comes from the arguments, the date
    /// exactly as given, so the stored issue is found again by paper code and date.
    /// </summary>
    public async Task<Issue> GetIssue(string paperName, string paperCode, string paperLang, DateTime date, string description)
    {
        IssueResponse response = await GetOk<IssueResponse>($"issue?code={Uri.EscapeDataString(paperCode)}&date={date:yyyy-MM-dd}");
        Issue issue = response.Issue ?? throw new HttpRequestException("The reply holds no issue.");
        issue.PaperName = paperName;
        issue.PaperCode = paperCode;
        issue.PaperLang = paperLang;
        issue.Date = date;
        issue.Description = description;
        return issue;
    }

    private async Task<T> GetOk<T>(string path) where T : ApiResponse
    {
        T response = await Get<T>(path);
        return response.Status == StatusOk ? response : throw new HttpRequestException($"The API answered status {response.Status}.");
    }

    private async Task<T> Get<T>(string path)
    {
        try
        {
            using HttpResponseMessage response = await _client.GetAsync(path);
            response.EnsureSuccessStatusCode();
            using var stream = await response.Content.ReadAsStreamAsync();
            return (T)new XmlSerializer(typeof(T)).Deserialize(stream);
        }
        catch (Exception e) when (e is TaskCanceledException or InvalidOperationException)
        {
            throw new HttpRequestException(e.Message, e);
        }
    }
}
