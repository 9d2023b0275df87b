/*
 * Raises the narration rate by one step, storing the new rate in the settings store and applying
 * it to the article speech service.
 */
using System.Speech.Synthesis;
using WelneZa.Stores;
using WelneZa.Util;
using WelneZa.ViewModels;

namespace WelneZa.Commands.Speech
{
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
            // The command is allowed only below 10, so the highest rate reached is 10. For
            // example, at 9 one press gives 10, and the command then reports that it cannot run.
            return _settingsStore.VoiceRate < 10 && base.CanExecute(parameter);
        }
    }
}
