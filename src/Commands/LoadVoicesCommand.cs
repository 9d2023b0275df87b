/*
 * Fills the voice settings view model with every voice the shared synthesizer offers, each shown
 * as its name plus its culture. It then restores the stored rate and volume into the same view
 * model. Any failure is swallowed, and the view model keeps whatever the steps before the failure
 * had set.
 */
using WelneZa.Models;
using WelneZa.Stores;
using WelneZa.Util;
using WelneZa.ViewModels;
using System;
using System.Linq;
using System.Speech.Synthesis;

namespace WelneZa.Commands
{
    public class LoadVoicesCommand : CommandBase
    {
        private readonly SpeechSynthesizer _synthesizer;
        private readonly SettingsStore _settingsStore;
        private readonly VoiceSettingsViewModel _voiceSettingsViewModel;

        public LoadVoicesCommand(VoiceSettingsViewModel voiceSettingsViewModel,
            SpeechSynthesizer synthesizer, SettingsStore settingsStore)
        {
            _synthesizer = synthesizer;
            _settingsStore = settingsStore;
            _voiceSettingsViewModel = voiceSettingsViewModel;
        }

        public override void Execute(object parameter)
        {
            try
            {
                // Runs before GetInstalledVoices so that the list read next includes whatever this
                // helper adds to the synthesizer.
                SpeechApiReflectionHelper.InjectOneCoreVoices(_synthesizer);

                // The query is lazy and runs only when UpdateVoices enumerates it, which is still
                // inside the try. Value keeps the bare name because SaveVoiceSettingsCommand
                // passes it to SelectVoice. For example, a voice named "Voice A" with culture
                // en-US is displayed as "Voice A (en-US)".
                var voices = _synthesizer.GetInstalledVoices()
                    .Select(voice => new Voice
                    {
                        DisplayName = voice.VoiceInfo.Name + " (" + voice.VoiceInfo.Culture.Name + ")",
                        Value = voice.VoiceInfo.Name
                    });

                _voiceSettingsViewModel.UpdateVoices(voices);
                _voiceSettingsViewModel.UpdateVoiceRate(_settingsStore.VoiceRate);
                _voiceSettingsViewModel.UpdateVoiceVolume(_settingsStore.VoiceVolume);
            }
            catch (Exception) { }
        }
    }
}
