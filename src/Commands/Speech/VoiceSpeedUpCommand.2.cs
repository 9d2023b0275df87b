using WelneZa.Stores;
using WelneZa.Util;
using WelneZa.ViewModels;

namespace WelneZa.Commands.Speech
{
    /// <summary>
    /// Raises the speech rate by one step, up to the System.Speech maximum of 10.
    /// </summary>
    public class VoiceSpeedUpCommand : CommandBase
    {
        private readonly SettingsStore _settingsStore;
        private readonly ArticleSpeechService _articleSpeechService;

        public VoiceSpeedUpCommand(ArticleBrowserViewModel articleBrowserViewModel, SettingsStore settingsStore)
        {
            _articleSpeechService = articleBrowserViewModel.ArticleSpeechService;
            _settingsStore = settingsStore;
        }

        public override void Execute(object parameter)
        {
            _settingsStore.VoiceRate++;
            _articleSpeechService.SetRate(_settingsStore.VoiceRate);
        }

        public override bool CanExecute(object parameter)
        {
            // At 10, CanExecute is false, so the rate never goes above the synthesizer range.
            return _settingsStore.VoiceRate < 10 && base.CanExecute(parameter);
        }
    }
}
