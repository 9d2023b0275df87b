using WelneZa.Stores;
using WelneZa.Util;
using WelneZa.ViewModels;
using System.ComponentModel;

namespace WelneZa.Commands.Article
{
    /// <summary>
    /// Moves speech back by one word, loading the article text first when it is not loaded.
    /// </summary>
    public class PreviousWordCommand : CommandBase
    {
        private readonly ArticleBrowserViewModel _articleBrowserViewModel;
        private readonly SettingsStore _settingsStore;
        private readonly ArticleSpeechService _articleSpeechService;

        public PreviousWordCommand(ArticleBrowserViewModel articleBrowserViewModel, SettingsStore settingsStore)
        {
            _articleBrowserViewModel = articleBrowserViewModel;
            _articleSpeechService = articleBrowserViewModel.ArticleSpeechService;
            _settingsStore = settingsStore;

            _articleBrowserViewModel.PropertyChanged += OnArticlePropertyChanged;
        }

        public override bool CanExecute(object parameter)
        {
            // Same conditions as the other speech navigation commands.
            return !string.IsNullOrEmpty(_articleBrowserViewModel.WebBrowserBody)
                && !_settingsStore.VoiceDisabled
                && !string.IsNullOrEmpty(_settingsStore.VoiceName)
                && base.CanExecute(parameter);
        }

        public override void Execute(object parameter)
        {
            if (!_articleSpeechService.IsTextLoaded)
            {
                // Loads the raw body in the paper's language. The step back is attempted only if
                // the load succeeded.
                _articleSpeechService.LoadText(_articleBrowserViewModel.WebBrowserBodyRaw, _articleBrowserViewModel.CurrentIssue.PaperLang);
            }
            if(_articleSpeechService.IsTextLoaded)
                _articleSpeechService.PreviousWord();

        }

        /// <summary>
        /// CanExecute depends on the body, so its changes are forwarded.
        /// </summary>
        private void OnArticlePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(ArticleBrowserViewModel.WebBrowserBody))
            {
                OnCanExecuteChanged();
            }
        }
    }
}
