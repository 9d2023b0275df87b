using WelneZa.Stores;
using WelneZa.Util;
using WelneZa.ViewModels;
using System.ComponentModel;

namespace WelneZa.Commands.Speech
{
    /// <summary>
    /// Pauses or resumes article speech. The parameter must be a bool; anything else is ignored.
    /// </summary>
    public class FreezeArticleCommand : CommandBase
    {
        private readonly ArticleBrowserViewModel _articleBrowserViewModel;
        private readonly SettingsStore _settingsStore;
        private readonly ArticleSpeechService _articleSpeechService;


        public FreezeArticleCommand(ArticleBrowserViewModel articleBrowserViewModel, SettingsStore settingsStore)
        {
            _articleBrowserViewModel = articleBrowserViewModel;
            _settingsStore = settingsStore;
            _articleSpeechService = articleBrowserViewModel.ArticleSpeechService;

            _articleBrowserViewModel.PropertyChanged += OnArticlePropertyChanged;
        }

        /// <summary>
        /// Needs article text, speech not disabled in settings, and a chosen voice name.
        /// </summary>
        public override bool CanExecute(object parameter)
        {
            return !string.IsNullOrEmpty(_articleBrowserViewModel.WebBrowserBody)
                && !_settingsStore.VoiceDisabled
                && !string.IsNullOrEmpty(_settingsStore.VoiceName)
                && base.CanExecute(parameter);
        }

        public override void Execute(object parameter)
        {
            if (parameter is bool doFreeze)
            {
                if (doFreeze)
                    _articleSpeechService.Freeze();
                else
                    _articleSpeechService.UnFreeze();
            }
        }

        /// <summary>
        /// Only body changes alter the result of CanExecute, so only they raise CanExecuteChanged.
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
