/*
 * Skips to the next sentence of the article being spoken, or starts speaking the article when no
 * text is loaded yet. The command is available only while the view model holds a non-empty article
 * body, voice is not disabled in settings and a voice name is set.
 */
using WelneZa.Stores;
using WelneZa.Util;
using WelneZa.ViewModels;
using System.ComponentModel;

namespace WelneZa.Commands.Article
{
    /// <summary>
    /// Command to skip to the next sentence in the article.
    /// </summary>
    public class SkipSentenceCommand : CommandBase
    {
        private readonly ArticleBrowserViewModel _articleBrowserViewModel;
        private readonly ArticleSpeechService _articleSpeechService;
        private readonly SettingsStore _settingsStore;

        public SkipSentenceCommand(ArticleBrowserViewModel articleBrowserViewModel, SettingsStore settingsStore)
        {
            _articleBrowserViewModel = articleBrowserViewModel;
            _articleSpeechService = articleBrowserViewModel.ArticleSpeechService;
            _settingsStore = settingsStore;

            // Keeps the command's enabled state current: a change to the article body makes bound
            // controls check CanExecute again.
            _articleBrowserViewModel.PropertyChanged += OnArticlePropertyChanged;
        }

        public override bool CanExecute(object? parameter)
        {
            return !string.IsNullOrEmpty(_articleBrowserViewModel.WebBrowserBody)
                && !_settingsStore.VoiceDisabled
                && !string.IsNullOrEmpty(_settingsStore.VoiceName)
                && base.CanExecute(parameter);
        }
        public override void Execute(object? parameter)
        {
            // With text already loaded, the command skips ahead. Otherwise it falls back to the
            // speak command, and does nothing if that command refuses.
            if (_articleSpeechService.IsTextLoaded)
            {
                _articleSpeechService.SkipSentence();
            }
            else if (_articleBrowserViewModel.SpeakArticleCommand.CanExecute(null))
            {
                _articleBrowserViewModel.SpeakArticleCommand.Execute(null);
            }
        }

        private void OnArticlePropertyChanged(object? sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(ArticleBrowserViewModel.WebBrowserBody))
            {
                OnCanExecuteChanged();
            }
        }
    }
}
