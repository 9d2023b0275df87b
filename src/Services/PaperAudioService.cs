using System;
using System.IO;
using System.Linq;
using System.Threading;
using WelneZa.Models;
using WelneZa.Resources;
using WelneZa.Stores;
using WelneZa.Util;

namespace WelneZa.Services;

/// <summary>
/// Speaks every article of the current issue into MP3 files, numbered in reading order, in a new
/// folder named after the issue inside the audio output folder.
/// </summary>
public class PaperAudioService : ArticleAudioService
{
    public PaperAudioService(KioskStore kioskStore, SettingsStore settingsStore) : base(kioskStore, settingsStore)
    {
    }

    protected override string Run(CancellationToken cancellationToken)
    {
        Issue issue = _kioskStore.CurrentIssue;
        var articles = issue.Sections.SelectMany(s => s.Articles).ToList();
        string folder = Path.Combine(_settingsStore.AudioOutputFolder, RegexHelper.TrimSpecialChars(issue.ToString()));
        if (Directory.Exists(folder)) throw new IOException(LocalizedStrings.Instance["ExceptionDirectoryAlreadyExists"] + ": " + folder);
        Directory.CreateDirectory(folder);

        try
        {
            for (int i = 0; i < articles.Count; i++)
            {
                ReportProcess(string.Format(LocalizedStrings.Instance["AudioConverterTitlePaper"], issue, articles[i].Title, i + 1));
                Export(articles[i], Path.Combine(folder, $"{i + 1:00} - {RegexHelper.TrimSpecialChars(articles[i].Title)}.mp3"), cancellationToken);
                ReportProgress((i + 1) * 100 / articles.Count);
            }
        }
        catch (Exception)
        {
            // A stopped or failed export leaves no half-filled folder behind.
            Directory.Delete(folder, true);
            throw;
        }
        return LocalizedStrings.Instance["SuccessConvertedPaperToAudio"];
    }
}
