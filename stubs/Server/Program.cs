/*
 * Stand-in server: it takes the place of the outside services the program talks to, for runs and
 * tests on this machine. It answers the e-paper XML API calls that ApiService makes (under /api/)
 * and the Firebase Auth and Firestore REST calls that FirebaseAnnouncementService makes (under
 * /firebase/, followed by the Google host and path), from the files in data/. It listens on
 * 127.0.0.1 only; sessions and accounts live in memory.
 */
using System.Collections.Concurrent;
using System.Security.Cryptography;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Xml.Linq;

namespace WelneZa.Stubs;

public static class StubServer
{
    private const string Firebase = "/firebase/";

    public static void Main(string[] args)
    {
        Create(args.Length > 0 ? int.Parse(args[0]) : 5080).Run();
    }

    /// <summary>Builds the server on 127.0.0.1 at the port given; 0 takes a free one.</summary>
    public static WebApplication Create(int port)
    {
        WebApplicationBuilder builder = WebApplication.CreateSlimBuilder();
        builder.WebHost.UseUrls($"http://127.0.0.1:{port}");
        builder.Logging.ClearProviders();
        WebApplication app = builder.Build();
        string data = Path.Combine(AppContext.BaseDirectory, "data");
        MapApi(app, XDocument.Load(Path.Combine(data, "papers.xml")).Root, ReadUsers(Path.Combine(data, "users.txt")));
        MapFirebase(app, JsonNode.Parse(File.ReadAllText(Path.Combine(data, "firebase.json"))));
        return app;
    }

    private static Dictionary<string, string> ReadUsers(string path)
    {
        return File.ReadAllLines(path)
            .Where(line => line.Trim().Length > 0 && !line.StartsWith('#'))
            .Select(line => line.Trim().Split(' ', 2))
            .ToDictionary(parts => parts[0], parts => parts.Length > 1 ? parts[1] : "");
    }

    private static string NewToken() => Convert.ToHexString(RandomNumberGenerator.GetBytes(16)).ToLowerInvariant();

    #region E-paper API
    private static void MapApi(WebApplication app, XElement papers, Dictionary<string, string> users)
    {
        var sessions = new ConcurrentDictionary<string, string>();
        bool HasSession(HttpRequest request) => request.Cookies.TryGetValue("sid", out string sid) && sessions.ContainsKey(sid);
        XElement Paper(HttpRequest request) => papers.Elements("paper").FirstOrDefault(p => (string)p.Attribute("code") == request.Query["code"]);
        DateTime IssueDate(XElement issue) => DateTime.Today.AddDays(-(int)issue.Attribute("daysAgo"));

        app.MapGet("/api/login", (HttpContext http) =>
        {
            string user = http.Request.Query["user"], hash = http.Request.Query["hash"];
            if (user == null || !users.TryGetValue(user, out string expected) || expected != (hash ?? ""))
            {
                return Reply(0);
            }
            string sid = NewToken();
            sessions[sid] = user;
            http.Response.Cookies.Append("sid", sid);
            return Reply(1);
        });

        app.MapGet("/api/logout", (HttpContext http) =>
        {
            bool ended = http.Request.Cookies.TryGetValue("sid", out string sid) && sessions.TryRemove(sid, out _);
            http.Response.Cookies.Delete("sid");
            return Reply(ended ? 1 : 0);
        });

        app.MapGet("/api/papers", (HttpRequest request) => !HasSession(request) ? Results.Unauthorized() : Reply(1,
            new XElement("epapers", papers.Elements("paper").Select(p =>
                new XElement("epaper", p.Attributes())))));

        app.MapGet("/api/issues", (HttpRequest request) =>
        {
            XElement paper = Paper(request);
            if (!HasSession(request) || paper == null)
            {
                return paper == null ? Results.NotFound() : Results.Unauthorized();
            }
            return Reply(1, new XElement("issues", paper.Elements("issue").Select(issue =>
                new XElement("date",
                    new XAttribute("last_update", IssueDate(issue).ToString("yyyy-MM-dd ") + (string)issue.Attribute("time") + "+00"),
                    new XAttribute("description", (string)issue.Attribute("description")),
                    IssueDate(issue).ToString("yyyy-MM-dd")))));
        });

        app.MapGet("/api/issue", (HttpRequest request) =>
        {
            if (!HasSession(request))
            {
                return Results.Unauthorized();
            }
            XElement issue = Paper(request)?.Elements("issue")
                .FirstOrDefault(i => IssueDate(i).ToString("yyyy-MM-dd") == request.Query["date"]);
            return issue == null ? Results.NotFound() : Reply(1, new XElement("epaper", issue.Elements("section")));
        });
    }

    private static IResult Reply(int status, params object[] content)
    {
        var response = new XElement("response", new XElement("status", status), content);
        return Results.Content(response.ToString(), "application/xml");
    }
    #endregion

    #region Firebase
    private sealed class Account
    {
        public string LocalId = NewToken();
        /// <summary>
        /// Firebase ID tokens lapse after the hour that expiresIn reports, but here every token
        /// issued stays valid until its account is deleted; a refresh adds a token and keeps the
        /// older ones.
        /// </summary>
        public readonly ConcurrentBag<string> IdTokens = [NewToken()];
        public readonly string RefreshToken = NewToken();
    }

    private static void MapFirebase(WebApplication app, JsonNode config)
    {
        var accounts = new ConcurrentDictionary<string, Account>();
        string projectId = (string)config["projectId"];
        bool KeyIsRight(HttpRequest request) => request.Query["key"] == (string)config["webApiKey"];

        // The request body is never read, so every sign-up makes a new anonymous account; Firebase
        // makes an email account when the body carries an email and password.
        app.MapPost(Firebase + "identitytoolkit.googleapis.com/v1/accounts:signUp", (HttpRequest request) =>
        {
            if (!KeyIsRight(request))
            {
                return Results.BadRequest();
            }
            var account = new Account();
            accounts[account.LocalId] = account;
            return Results.Json(new { idToken = account.IdTokens.First(), refreshToken = account.RefreshToken, localId = account.LocalId, expiresIn = "3600" });
        });

        app.MapPost(Firebase + "securetoken.googleapis.com/v1/token", async (HttpRequest request) =>
        {
            IFormCollection form = await request.ReadFormAsync();
            Account account = accounts.Values.FirstOrDefault(a => a.RefreshToken == form["refresh_token"]);
            if (!KeyIsRight(request) || form["grant_type"] != "refresh_token" || account == null)
            {
                return Results.BadRequest();
            }
            string idToken = NewToken();
            account.IdTokens.Add(idToken);
            return Results.Json(new { id_token = idToken, refresh_token = account.RefreshToken, expires_in = "3600", user_id = account.LocalId });
        });

        app.MapPost(Firebase + "identitytoolkit.googleapis.com/v1/accounts:delete", async (HttpRequest request) =>
        {
            JsonNode body = await JsonNode.ParseAsync(request.Body);
            Account account = accounts.Values.FirstOrDefault(a => a.IdTokens.Contains((string)body?["idToken"]));
            if (!KeyIsRight(request) || account == null || !accounts.TryRemove(account.LocalId, out _))
            {
                return Results.BadRequest();
            }
            return Results.Json(new { });
        });

        app.MapGet(Firebase + "firestore.googleapis.com/v1/projects/{project}/databases/(default)/documents/{collection}",
            (string project, string collection, HttpRequest request) =>
        {
            string bearer = request.Headers.Authorization.ToString();
            if (!accounts.Values.Any(a => a.IdTokens.Any(token => bearer == "Bearer " + token)))
            {
                return Results.Unauthorized();
            }
            if (project != projectId || collection != "announcements")
            {
                return Results.NotFound();
            }
            string prefix = $"projects/{projectId}/databases/(default)/documents/{collection}/";
            var documents = new JsonArray(config["announcements"].AsArray().Select(Document).ToArray());
            return Results.Content(new JsonObject { ["documents"] = documents }.ToJsonString(), "application/json");

            JsonNode Document(JsonNode announcement)
            {
                // Both times are fixed here, where Firestore reports when each document was made
                // and last changed.
                var document = new JsonObject
                {
                    ["name"] = prefix + (string)announcement["id"],
                    ["createTime"] = "2026-01-01T00:00:00Z",
                    ["updateTime"] = "2026-01-01T00:00:00Z"
                };
                if (announcement["fields"] is JsonObject fields)
                {
                    document["fields"] = new JsonObject(fields.Select(field => KeyValuePair.Create(field.Key, (JsonNode)new JsonObject
                    {
                        // Each value is read as a string and sent as stringValue, or as
                        // timestampValue for the field named Date, whereas Firestore returns each
                        // field with the type it was stored as.
                        [field.Key == "Date" ? "timestampValue" : "stringValue"] = (string)field.Value
                    })));
                }
                return document;
            }
        });
    }
    #endregion
}
