/*
 * Applies stored voice settings to a shared SpeechSynthesizer on a worker thread when the command
 * runs. The worker sets rate, volume and voice from SettingsStore. Any message box goes through
 * the application dispatcher so that it shows on the UI thread.
 */
using System;
using System.Speech.Synthesis;
using System.Threading.Tasks;
using System.Windows;
using WelneZa.Resources;
using WelneZa.Services;
using WelneZa.Stores;
using WelneZa.Util;

namespace WelneZa.Commands;

public class SetSynthesizerCommand : AsyncComandBase
{
    private readonly SpeechSynthesizer _synthesizer;
    private readonly SettingsStore _settingsStore;
    private readonly INavigationService _voiceSettingsNavigationService;

    public SetSynthesizerCommand(SpeechSynthesizer synthesizer, SettingsStore settingsStore, INavigationService voiceSettingsNavigationService)
    {
        _synthesizer = synthesizer;
        _settingsStore = settingsStore;
        _voiceSettingsNavigationService = voiceSettingsNavigationService;
    }

    public override async Task ExecuteAsync(object parameter)
    {
        // Awaiting Task.Run keeps the caller responsive, but the work then runs off the UI thread,
        // so both dialogs below are wrapped in Dispatcher.Invoke.
        await Task.Run(() => SetSynthesizer());
    }

    private void SetSynthesizer()
    {
        try
        {
            SpeechApiReflectionHelper.InjectOneCoreVoices(_synthesizer);

            _synthesizer.Rate = _settingsStore.VoiceRate;
            _synthesizer.Volume = _settingsStore.VoiceVolume;

            if (!string.IsNullOrEmpty(_settingsStore.VoiceName))
            {
                _synthesizer.SelectVoice(_settingsStore.VoiceName);
            }
            else if (!_settingsStore.VoiceDisabled)
            {
                // With no stored voice and the prompt not yet declined, the user chooses: Yes
                // opens voice settings, and No sets VoiceDisabled so later runs skip this prompt.
                Application.Current.Dispatcher.Invoke(() =>
                {
                    if (MessageBox.Show(LocalizedStrings.Instance["ExceptionNoVoiceSelected"],
                        LocalizedStrings.Instance["MessageBoxTitleWarning"],
                        MessageBoxButton.YesNo) == MessageBoxResult.Yes)
                    {
                        _voiceSettingsNavigationService.Navigate();
                    }
                    else
                    {
                        _settingsStore.VoiceDisabled = true;
                    }
                });
            }
        }
        catch (ArgumentException ex)
        {
            // This also catches ArgumentOutOfRangeException, which SpeechSynthesizer raises for a
            // Rate outside -10..10 or a Volume outside 0..100.
            Application.Current.Dispatcher.Invoke(() =>
            {
                MessageBox.Show(ex.Message, LocalizedStrings.Instance["MessageBoxTitleWarning"]);
            });
        }
        catch (Exception)
        {
        }
    }
}
