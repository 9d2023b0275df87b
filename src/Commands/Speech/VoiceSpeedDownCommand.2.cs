using WelneZa.Stores;
using WelneZa.Util;
using WelneZa.ViewModels;

namespace WelneZa.Commands.Speech
{
    /// <summary>
    /// Lowers the speech rate by one step, down to the System.Speech minimum of -10.
    /// </summary>
    public class VoiceSpeedDownCommand : CommandBase
    {
        private readonly SettingsStore _settingsStore;
        private readonly ArticleSpeechService _articleSpeechService;

        public VoiceSpeedDownCommand(ArticleBrowserViewModel articleBrowserViewModel, SettingsStore settingsStore)
        {
            _articleSpeechService = articleBrowserViewModel.ArticleSpeechService;
            _settingsStore = settingsStore;
        }

        public override void Execute(object parameter)
        {
            // The stored rate changes first, and the speech service then reads the new value.
            _settingsStore.VoiceRate--;
            _articleSpeechService.SetRate(_settingsStore.VoiceRate);
        }

        public override bool CanExecute(object parameter)
        {
            return _settingsStore.VoiceRate > -10 && base.CanExecute(parameter);
        }
    }
}
