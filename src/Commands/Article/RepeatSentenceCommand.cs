/*
 * Replays the current sentence through the view model's speech service, or starts reading the
 * whole article when no text is loaded yet; the command is enabled only while the article body is
 * non-empty and speech is enabled with a voice name set.
 */
using WelneZa.Stores;
using WelneZa.Util;
using WelneZa.ViewModels;
using System.ComponentModel;

namespace WelneZa.Commands.Article
{
    public class RepeatSentenceCommand : CommandBase
    {
        private readonly ArticleBrowserViewModel _articleBrowserViewModel;
        private readonly ArticleSpeechService _articleSpeechService;
        private readonly SettingsStore _settingsStore;

        public RepeatSentenceCommand(ArticleBrowserViewModel articleBrowserViewModel, SettingsStore settingsStore)
        {
            _articleBrowserViewModel = articleBrowserViewModel;
            // The service reference is captured once here, so a later replacement of the view
            // model's property would not reach this command.
            _articleSpeechService = articleBrowserViewModel.ArticleSpeechService;
            _settingsStore = settingsStore;

            // Lets the enabled state refresh whenever the article body changes.
            _articleBrowserViewModel.PropertyChanged += OnArticlePropertyChanged;
        }

        public override bool CanExecute(object parameter)
        {
            return !string.IsNullOrEmpty(_articleBrowserViewModel.WebBrowserBody)
                && !_settingsStore.VoiceDisabled 
                && !string.IsNullOrEmpty(_settingsStore.VoiceName) 
                && base.CanExecute(parameter);
        }

        public override void Execute(object parameter)
        {
            if (_articleSpeechService.IsTextLoaded)
            {
                _articleSpeechService.RepeatSentence();
            }
            else
            {
                // Execute is called directly, so the other command's own CanExecute guard is
                // checked first.
                if(_articleBrowserViewModel.SpeakArticleCommand.CanExecute(null))
                    _articleBrowserViewModel.SpeakArticleCommand.Execute(null);
            }
        }

        private void OnArticlePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Other property names are ignored, so only body changes re-evaluate CanExecute.
            if (e.PropertyName == nameof(ArticleBrowserViewModel.WebBrowserBody))
            {
               OnCanExecuteChanged();
            }
        }
    }
}
