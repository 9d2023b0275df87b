/*
 * Provides one play, pause and resume button for article narration, driven by the state of the
 * view model's article speech service. It may run only when the article body is non-empty, voice
 * output is not disabled and a voice name is set. Body changes and the settings store's voice
 * events re-raise CanExecuteChanged, so the button follows them.
 */
using System.ComponentModel;
using System.Speech.Synthesis;
using WelneZa.Stores;
using WelneZa.Util;
using WelneZa.ViewModels;

namespace WelneZa.Commands
{
    public class SpeakArticleCommand : CommandBase
    {
        private readonly ArticleBrowserViewModel _articleBrowserViewModel;
        private readonly SettingsStore _settingsStore;
        private readonly ArticleSpeechService _articleSpeechService;

        public SpeakArticleCommand(ArticleBrowserViewModel articleBrowserViewModel, SettingsStore settingsStore)
        {
            _articleBrowserViewModel = articleBrowserViewModel;
            _settingsStore = settingsStore;
            // The service is read once here, so this command keeps working with the instance the
            // view model held at construction.
            _articleSpeechService = articleBrowserViewModel.ArticleSpeechService;

            _articleBrowserViewModel.PropertyChanged += OnArticlePropertyChanged;
            _settingsStore.VoiceEnabledChanged += OnCanExecuteChanged;
            _settingsStore.VoiceChanged += OnCanExecuteChanged;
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
            // Ready loads the raw body and plays, Speaking pauses, and Paused resumes, so repeated
            // presses cycle through play, pause, resume, pause.
            if (_articleSpeechService.SynthState == SynthesizerState.Ready)
            {
                _articleBrowserViewModel.WebBrowserIsFocused = true;
                _articleBrowserViewModel.WebBrowserHeadingIsFocused = true;
                // With no current issue, the null-conditional passes null as the language.
                _articleSpeechService.LoadText(_articleBrowserViewModel.WebBrowserBodyRaw, _articleBrowserViewModel.CurrentIssue?.PaperLang);
                
                // Only play if the text was successfully loaded
                if (_articleSpeechService.IsTextLoaded)
                    _articleSpeechService.Play();
            }
            else if (_articleSpeechService.SynthState == SynthesizerState.Speaking)
            {
                _articleSpeechService.Pause();
            }
            else if (_articleSpeechService.SynthState == SynthesizerState.Paused)
            {
                _articleSpeechService.Resume();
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
