using WelneZa.Models;
using WelneZa.Resources;
using WelneZa.Stores;
using WelneZa.Util;
using System;
using System.Linq;
using System.Speech.Synthesis;

namespace WelneZa.Commands.Speech
{
    /// <summary>
    /// Selects an installed voice by index, saves it in settings and speaks its name.
    /// </summary>
    public class SelectVoiceNameCommand : CommandBase
    {
        private readonly SettingsStore _settingsStore;
        private readonly SpeechSynthesizer _synthesizer = new SpeechSynthesizer();

        public SelectVoiceNameCommand(SettingsStore settingsStore)
        {
            _settingsStore = settingsStore;
        }

        public override void Execute(object parameter)
        {
            if (parameter is not int index)
                return;

            try
            {
                // OneCore voices are injected before listing, so the index counts them too.
                SpeechApiReflectionHelper.InjectOneCoreVoices(_synthesizer);

                var installedVoices = _synthesizer.GetInstalledVoices().Select(voice => voice.VoiceInfo.Name).ToList();

                // An index past the end throws, which ends in the spoken error message.
                string selectedVoice = installedVoices[index];
                _synthesizer.SelectVoice(selectedVoice);
                _settingsStore.VoiceName = selectedVoice;

                // Announce voice name
                SpeechAnnouncer.Instance.AnnounceTextWithSynthesizer(new SpeechAnnouncement { Text = selectedVoice }, false);
            }
            catch (Exception)
            {
                var errorMsg = LocalizedStrings.Instance["ExceptionCouldNotAccessVoice"];
                SpeechAnnouncer.Instance.AnnounceTextWithSynthesizer(new SpeechAnnouncement { Text = errorMsg }, false);
            }
        }
    }
}
