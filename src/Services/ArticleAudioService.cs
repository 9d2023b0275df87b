using System;
using System.IO;
using System.Net;
using System.Speech.Synthesis;
using System.Threading;
using NAudio.MediaFoundation;
using NAudio.Wave;
using WelneZa.Models;
using WelneZa.Resources;
using WelneZa.Stores;
using WelneZa.Util;

namespace WelneZa.Services;

/// <summary>
/// Speaks the current article into an MP3 file in the audio output folder, named after its title,
/// with the voice of the settings. Windows only: SAPI speaks, Media Foundation encodes.
/// </summary>
public class ArticleAudioService : ForegroundServiceBase
{
    protected readonly KioskStore _kioskStore;
    protected readonly SettingsStore _settingsStore;

    public ArticleAudioService(KioskStore kioskStore, SettingsStore settingsStore)
    {
        _kioskStore = kioskStore;
        _settingsStore = settingsStore;
    }

    public override string Title => LocalizedStrings.Instance["AudioConverterTitleWindow"];

    protected override string Run(CancellationToken cancellationToken)
    {
        IssueSectionArticle article = _kioskStore.CurrentArticle;
        ReportProcess(string.Format(LocalizedStrings.Instance["AudioConverterTitleArticle"], 1, article.Title));
        Export(article, Path.Combine(_settingsStore.AudioOutputFolder, RegexHelper.TrimSpecialChars(article.Title) + ".mp3"), cancellationToken);
        ReportProgress(100);
        return LocalizedStrings.Instance["SuccessConvertedArticleToAudio"];
    }

    /// <summary>
    /// Writes one article; an existing file is kept and refused, a stopped one is removed.
    /// </summary>
    protected void Export(IssueSectionArticle article, string path, CancellationToken cancellationToken)
    {
        cancellationToken.ThrowIfCancellationRequested();
        if (File.Exists(path)) throw new IOException(LocalizedStrings.Instance["ExceptionFileAlreadyExists"] + ": " + path);

        string text = string.Join(".\n", article.Title, article.Author, _kioskStore.CurrentIssue?.DateString,
            WebUtility.HtmlDecode(RegexHelper.FilterHTMLTags(article.Content)));
        string wavePath = Path.ChangeExtension(path, ".wav");
        try
        {
            using (var synthesizer = new SpeechSynthesizer())
            using (cancellationToken.Register(synthesizer.SpeakAsyncCancelAll))
            {
                SpeechApiReflectionHelper.InjectOneCoreVoices(synthesizer);
                synthesizer.Rate = _settingsStore.VoiceRate;
                synthesizer.Volume = _settingsStore.VoiceVolume;
                // With no voice chosen, or one that can't be had, the default voice speaks.
                try
                {
                    synthesizer.SelectVoice(_settingsStore.VoiceName);
                }
                catch (ArgumentException) { }
                synthesizer.SetOutputToWaveFile(wavePath);
                synthesizer.Speak(text);
                synthesizer.SetOutputToNull();
            }
            cancellationToken.ThrowIfCancellationRequested();
            MediaFoundationApi.Startup();
            using (var reader = new WaveFileReader(wavePath))
            {
                MediaFoundationEncoder.EncodeToMp3(reader, path);
            }
        }
        catch (Exception)
        {
            File.Delete(path);
            throw;
        }
        finally
        {
            File.Delete(wavePath);
        }
    }
}
