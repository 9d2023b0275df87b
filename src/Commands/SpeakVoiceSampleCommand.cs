/*
 * Plays or stops a short sample of the voice chosen in the voice settings view model, using a
 * synthesizer handed in by the caller. It is enabled only when both a voice and sample text are
 * set, and a change to either re-raises CanExecuteChanged.
 */
using System;
using System.ComponentModel;
using System.Speech.Synthesis;
using System.Windows;
using WelneZa.Resources;
using WelneZa.ViewModels;

namespace WelneZa.Commands
{
    public class SpeakVoiceSampleCommand : CommandBase
    {
        private readonly VoiceSettingsViewModel _voiceSettingsViewModel;
        private readonly SpeechSynthesizer _synthesizer;

        public SpeakVoiceSampleCommand(VoiceSettingsViewModel voiceSettingsViewModel, SpeechSynthesizer synthesizer)
        {
            _voiceSettingsViewModel = voiceSettingsViewModel;
            _synthesizer = synthesizer;
            _voiceSettingsViewModel.PropertyChanged += OnVoiceSettingsPropertyChanged;
        }

        public override bool CanExecute(object parameter)
        {
            return !string.IsNullOrEmpty(_voiceSettingsViewModel.SelectedVoice) &&
                !string.IsNullOrEmpty(_voiceSettingsViewModel.SampleText) &&
                base.CanExecute(parameter);
        }

        public override void Execute(object parameter)
        {
            try
            {
                // A Ready synthesizer speaks the sample and a Speaking one is cancelled, so a
                // second press stops it. In the Paused state nothing happens.
                if (_synthesizer.State == SynthesizerState.Ready)
                {
                    // Rate, volume and voice are taken from the view model on every press, so the
                    // sample always reflects the current selections.
                    _synthesizer.Rate = _voiceSettingsViewModel.SelectedVoiceRate;
                    _synthesizer.Volume = _voiceSettingsViewModel.SelectedVoiceVolume;
                    _synthesizer.SelectVoice(_voiceSettingsViewModel.SelectedVoice);
                    PromptBuilder builder = new PromptBuilder();
                    // Wrapping the text in StartVoice and EndVoice with the synthesizer's selected
                    // voice keeps the whole prompt in that voice.
                    builder.StartVoice(_synthesizer.Voice);
                    builder.AppendText(_voiceSettingsViewModel.SampleText);
                    builder.EndVoice();
                    _synthesizer.SpeakAsync(builder);
                }
                else if (_synthesizer.State == SynthesizerState.Speaking)
                {
                    _synthesizer.SpeakAsyncCancelAll();
                }
            }
            catch (ArgumentException e)
            {
                // SpeechSynthesizer raises ArgumentException, or its ArgumentOutOfRangeException
                // subclass, for an unknown voice name or a rate or volume outside its range. The
                // exception message is shown as is.
                MessageBox.Show(e.Message, LocalizedStrings.Instance["MessageBoxTitleWarning"]);
            }
        }

        private void OnVoiceSettingsPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(VoiceSettingsViewModel.SelectedVoice) || e.PropertyName == nameof(VoiceSettingsViewModel.SampleText))
            {
                OnCanExecuteChanged();
            }
        }
    }
}
