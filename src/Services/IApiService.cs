using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using WelneZa.Models;

namespace WelneZa.Services;

public interface IApiService
{
    /// <summary>
    /// The defaults make a call with no arguments sign in as guest with an empty hash.
    /// </summary>
    Task<bool> Login(string user = "guest", string hash = "");
    Task<bool> Logout();
    Task<IEnumerable<Paper>> GetPaperList();
    Task<IEnumerable<PaperIssue>> GetPaperIssueList(string paperCode);
    /// <summary>
    /// Takes the paper's name and language as well as its code, date and description, so one call
    /// can build a complete Issue.
    /// </summary>
    Task<Issue> GetIssue(string paperName, string paperCode, string paperLang, DateTime date, string description);
}
