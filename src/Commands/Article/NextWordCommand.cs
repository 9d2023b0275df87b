/*
 * Steps narration forward one word, loading the article text on first use. Its enabling rule
 * matches the other narration commands and is re-checked when WebBrowserBody changes.
 */
using System.ComponentModel;
using WelneZa.Stores;
using WelneZa.Util;
using WelneZa.ViewModels;

namespace WelneZa.Commands.Article
{
    public class NextWordCommand : CommandBase
    {
        private readonly ArticleBrowserViewModel _articleBrowserViewModel;
        private readonly SettingsStore _settingsStore;
        private readonly ArticleSpeechService _articleSpeechService;

        public NextWordCommand(ArticleBrowserViewModel articleBrowserViewModel, SettingsStore settingsStore)
        {
            _articleBrowserViewModel = articleBrowserViewModel;
            _articleSpeechService = articleBrowserViewModel.ArticleSpeechService;
            _settingsStore = settingsStore;
            _articleBrowserViewModel.PropertyChanged += OnArticlePropertyChanged;
        }

        public override bool CanExecute(object parameter)
        {
            return !string.IsNullOrEmpty(_articleBrowserViewModel.WebBrowserBody) && 
                !_settingsStore.VoiceDisabled && 
                !string.IsNullOrEmpty(_settingsStore.VoiceName) && 
                base.CanExecute(parameter);
        }

        public override void Execute(object parameter)
        {
            // With text already loaded, this only skips. Otherwise it loads the raw body in the
            // current issue's language and skips only if loading succeeded, so a failed load does
            // nothing.
            if (_articleSpeechService.IsTextLoaded)
                _articleSpeechService.SkipWord();
            else
            {
                _articleSpeechService.LoadText(_articleBrowserViewModel.WebBrowserBodyRaw, _articleBrowserViewModel.CurrentIssue?.PaperLang);
                if (_articleSpeechService.IsTextLoaded)
                    _articleSpeechService.SkipWord();
            }
        }

        private void OnArticlePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(ArticleBrowserViewModel.WebBrowserBody))
            {
                OnCanExecuteChanged();
            }
        }
    }
}
