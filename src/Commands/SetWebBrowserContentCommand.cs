/*
 * Builds the HTML body shown in the article browser. With an article selected, it writes a heading
 * block of encoded title, section, author and date, then the article's own content, all inside a
 * main element. With no article selected, it writes a localized welcome heading and paragraph
 * without the main wrapper.
 */
using WelneZa.Resources;
using WelneZa.Stores;
using WelneZa.ViewModels;
using System;
using System.Linq;
using System.Net;

namespace WelneZa.Commands {
  public class SetWebBrowserContentCommand : CommandBase {
    private readonly ArticleBrowserViewModel _articleBrowserViewModel;
    private readonly SettingsStore _settingsStore;

    public SetWebBrowserContentCommand(ArticleBrowserViewModel articleBrowserViewModel, SettingsStore settingsStore) {
      _articleBrowserViewModel = articleBrowserViewModel;
      _settingsStore = settingsStore;
    }

    private string GetHtmlTemplate(string content) {
      return "<main>" + content + "</main>";
    }

    public override void Execute(object parameter) {
      if (_articleBrowserViewModel.SelectedArticle != null) {
        string title = _articleBrowserViewModel.SelectedArticle.Title;
        // Adds a full stop unless the title already ends in ".", "!" or "?", so "Storm hits coast"
        // becomes "Storm hits coast." while "Why now?" stays as it is.
        string titleMark = new[] { ".", "!", "?" }.Any(mark => title.EndsWith(mark)) ? String.Empty : ".";
        title = WebUtility.HtmlEncode(title + titleMark);
        string section = LocalizedStrings.Instance["LabelComboBoxSection"] + ": " + WebUtility.HtmlEncode(_articleBrowserViewModel.SelectedSection.SectionName) + ".";
        // Empty when there is no author, so the emphasis line then holds only the date.
        string author = String.IsNullOrEmpty(_articleBrowserViewModel.SelectedArticle.Author) ? String.Empty : WebUtility.HtmlEncode(_articleBrowserViewModel.SelectedArticle.Author) + ". ";
        string issueDate = WebUtility.HtmlEncode(_articleBrowserViewModel.CurrentIssue.DateString) + ".";

        string content = "<h1>" + title + "</h1>" + Environment.NewLine +
                         "<h2>" + section + "</h2>" + Environment.NewLine +
                         "<em>" + author + issueDate + "</em>";
        // With this setting off, the title, section and date are dropped, leaving only the author
        // line, or nothing at all when there is no author.
        if (!_settingsStore.ShowTitleAndDateOfArticle) {
          content = String.IsNullOrEmpty(author) ? String.Empty : "<em>" + author + "</em>";
        }

        // Unlike the heading fields, the article content is appended without HTML encoding.
        string articleContent = _articleBrowserViewModel.SelectedArticle.Content;
        _articleBrowserViewModel.WebBrowserBody = GetHtmlTemplate(content + Environment.NewLine + articleContent);
      } else {
        string articleHeading = LocalizedStrings.Instance["LabelWebBrowserArticle"];
        string welcomeText = LocalizedStrings.Instance["WebBrowserWelcomeText"];
        string content =
          "<h1>" + articleHeading + ".</h1>" + Environment.NewLine +
          "<p>" + welcomeText + "</p>";

        _articleBrowserViewModel.WebBrowserBody = content;
      }
    }
  }
}
