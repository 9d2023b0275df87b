/*
 * Freezes or unfreezes article narration through the view model's speech service, chosen by a bool
 * parameter. It shares its enabling rule with the other narration commands: a non-empty body,
 * voice not disabled and a voice name set. That rule is re-checked whenever WebBrowserBody
 * changes.
 */
using System.ComponentModel;
using System.Speech.Synthesis;
using WelneZa.Stores;
using WelneZa.Util;
using WelneZa.ViewModels;

namespace WelneZa.Commands.Speech
{
    public class FreezeArticleCommand : CommandBase
    {
        private readonly ArticleBrowserViewModel _articleBrowserViewModel;
        private readonly SettingsStore _settingsStore;
        private readonly ArticleSpeechService _articleSpeechService;

        public FreezeArticleCommand(ArticleBrowserViewModel articleBrowserViewModel, SettingsStore settingsStore)
        {
            _articleBrowserViewModel = articleBrowserViewModel;
            _settingsStore = settingsStore;
            // The speech service is taken once at construction, so this command works with the
            // instance the view model held then.
            _articleSpeechService = articleBrowserViewModel.ArticleSpeechService;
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
            // True calls Freeze and false calls UnFreeze. Any non-bool parameter, null included,
            // does nothing.
            if (parameter is not bool freeze)
                return;

            if (freeze)
                _articleSpeechService.Freeze();
            else
                _articleSpeechService.UnFreeze();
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
