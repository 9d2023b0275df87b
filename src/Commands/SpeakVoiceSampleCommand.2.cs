using System;
using System.ComponentModel;
using System.Speech.Synthesis;
using System.Windows;
using WelneZa.ViewModels;

namespace WelneZa.Commands;

/// <summary>
/// Plays or stops a sample with the voice settings the user is trying out, before they are saved.
/// </summary>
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
            !string.IsNullOrEmpty(_voiceSettingsViewModel.SampleText) && base.CanExecute(parameter);
    }

    public override void Execute(object parameter)
    {
        try
        {
            if (_synthesizer.State == SynthesizerState.Ready)
            {
                // Rate and volume are applied to the shared synthesizer, so they stay in effect
                // after the sample finishes.
                _synthesizer.Rate = _voiceSettingsViewModel.SelectedVoiceRate;
                _synthesizer.Volume = _voiceSettingsViewModel.SelectedVoiceVolume;

                _synthesizer.SelectVoice(_voiceSettingsViewModel.SelectedVoice);

                PromptBuilder builder = new PromptBuilder();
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
        catch (ArgumentException ex)
        {
            MessageBox.Show(ex.Message, WelneZa.Resources.LocalizedStrings.Instance["MessageBoxTitleWarning"]);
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
