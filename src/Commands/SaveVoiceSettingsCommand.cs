/*
 * Applies the choices from the voice settings dialog and then closes the modal. It decides whether
 * speech is turned off, writes the announcement, voice, rate and volume settings into
 * SettingsStore, and switches the shared synthesizer to the chosen voice. The command stays
 * disabled while no voice is selected. It re-checks this whenever the view model reports a change
 * to SelectedVoice.
 */
using WelneZa.Resources;
using WelneZa.Services;
using WelneZa.Stores;
using WelneZa.ViewModels;
using System;
using System.ComponentModel;
using System.Speech.Synthesis;
using System.Windows;

namespace WelneZa.Commands
{
    public class SaveVoiceSettingsCommand : CommandBase
    {
        private readonly VoiceSettingsViewModel _voiceSettingsViewModel;
        private readonly SpeechSynthesizer _synthesizer;
        private readonly SettingsStore _settingsStore;
        private readonly INavigationService _closeModalNavigationService;

        public SaveVoiceSettingsCommand(
            VoiceSettingsViewModel voiceSettingsViewModel,
            SpeechSynthesizer synthesizer,
            SettingsStore settingsStore,
            INavigationService closeModalNavigationService)
        {
            _voiceSettingsViewModel = voiceSettingsViewModel;
            _synthesizer = synthesizer;
            _settingsStore = settingsStore;
            _closeModalNavigationService = closeModalNavigationService;

            _voiceSettingsViewModel.PropertyChanged += OnVoiceSettingsChanged;
        }

        public override bool CanExecute(object parameter)
        {
            return !string.IsNullOrEmpty(_voiceSettingsViewModel.SelectedVoice) && base.CanExecute(parameter);
        }

        public override void Execute(object parameter)
        {
            try
            {
                string selectedVoice = _voiceSettingsViewModel.SelectedVoice;

                // Picking the localized "no voice" entry counts the same as picking nothing, so
                // both turn speech off.
                bool disableVoice =
                    string.IsNullOrEmpty(selectedVoice) ||
                        string.Equals(selectedVoice, LocalizedStrings.Instance["SpeechNoVoice"]);

                // These two settings are written before SelectVoice can throw, so they are kept
                // even when the voice switch fails.
                _settingsStore.VoiceDisabled = disableVoice;
                _settingsStore.SpeechAnnouncements = _voiceSettingsViewModel.SpeechAnnouncements;

                if (disableVoice)
                {
                    // Rate and volume are not touched when speech is turned off, so the values
                    // stored earlier remain.
                    _settingsStore.VoiceName = null;
                }
                else
                {
                    // SelectVoice throws ArgumentException for a name it cannot select. The catch
                    // below then shows that message, and Navigate is skipped, so the dialog stays
                    // open.
                    _synthesizer.SelectVoice(selectedVoice);
                    _settingsStore.VoiceName = selectedVoice;
                    _settingsStore.VoiceRate = _voiceSettingsViewModel.SelectedVoiceRate;
                    _settingsStore.VoiceVolume = _voiceSettingsViewModel.SelectedVoiceVolume;
                }

                _closeModalNavigationService.Navigate();
            }
            catch (ArgumentException e)
            {
                MessageBox.Show(e.Message, LocalizedStrings.Instance["MessageBoxTitleWarning"]);
            }
        }

        private void OnVoiceSettingsChanged(object sender, PropertyChangedEventArgs e)
        {
            if (string.Equals(e.PropertyName, nameof(VoiceSettingsViewModel.SelectedVoice)))
            {
                OnCanExecuteChanged();
            }
        }
    }
}
