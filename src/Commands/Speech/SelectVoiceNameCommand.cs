/*
 * Selects a voice by its position among the installed voices and stores its name in the settings
 * store. It then speaks the name through the shared announcer.
 */
using System;
using System.Linq;
using System.Speech.Synthesis;
using WelneZa.Models;
using WelneZa.Resources;
using WelneZa.Stores;
using WelneZa.Util;

namespace WelneZa.Commands.Speech
{
    public class SelectVoiceNameCommand : CommandBase
    {
        private readonly SettingsStore _settingsStore;
        /// <summary>
        /// This synthesizer belongs to the command and is used here only to list and select voices.
        /// </summary>
        private readonly SpeechSynthesizer _synthesizer = new SpeechSynthesizer();

        public SelectVoiceNameCommand(SettingsStore settingsStore)
        {
            _settingsStore = settingsStore;
        }

        public override void Execute(object parameter)
        {
            if (parameter is not int voiceIndex)
                return;

            try
            {
                // This is called before each listing, so the index is matched against the voice
                // list as it stands after the call; for example, index 2 picks the third name.
                SpeechApiReflectionHelper.InjectOneCoreVoices(_synthesizer);
                var voices = _synthesizer.GetInstalledVoices().Select(voice => voice.VoiceInfo.Name).ToList();
                string voice = voices[voiceIndex];
                _synthesizer.SelectVoice(voice);
                _settingsStore.VoiceName = voice;
                var announceVoiceName = new SpeechAnnouncement() { Text = voice };
                SpeechAnnouncer.Instance.AnnounceTextWithSynthesizer(announceVoiceName, false);
            }
            catch (Exception)
            {
                // An index past the end of the list or a failed selection ends here. The setting
                // is left as it was, and a localized error is spoken instead of a voice name.
                string msg = LocalizedStrings.Instance["ExceptionCouldNotAccessVoice"];
                SpeechAnnouncer.Instance.AnnounceTextWithSynthesizer(new SpeechAnnouncement() { Text = msg }, false);
            }
        }
    }
}
