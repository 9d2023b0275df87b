using WelneZa.Properties;
using System;
using System.Speech.Synthesis;

namespace WelneZa.Util
{
    /// <summary>
    /// Process-wide announcer; one static synthesizer is shared by every call.
    /// </summary>
    public sealed class SpeechAnnouncer
    {
        private static readonly Lazy<SpeechAnnouncer> speechAnnouncer = new Lazy<SpeechAnnouncer>(Initialize);
        private static readonly SpeechSynthesizer synthesizer = new SpeechSynthesizer();

        private SpeechAnnouncer() { }

        public static SpeechAnnouncer Instance
        {
            get
            {
                return speechAnnouncer.Value;
            }
        }

        private static SpeechAnnouncer Initialize()
        {
            // Any exception from InjectOneCoreVoices is swallowed, so the instance is still
            // created.
            try
            {
                SpeechApiReflectionHelper.InjectOneCoreVoices(synthesizer);
            }
            catch (Exception) { }

            return new SpeechAnnouncer();
        }

        public void AnnounceText(string text)
        {
            // Settings are read on every call, so changes take effect on the next announcement.
            bool announce = Settings.Default.SpeechAnnouncements,
                voiceDisabled = Settings.Default.SpeechVoiceDisabled;

            if (!announce || voiceDisabled) return;
            // An unknown voice name, or a rate or volume out of range, throws ArgumentException,
            // which ends the call without speaking.
            try
            {
                synthesizer.Rate = Settings.Default.SpeechVoiceRate;
                synthesizer.Volume = Settings.Default.SpeechVoiceVolume;
                synthesizer.SelectVoice(Settings.Default.SpeechVoiceName);

                // Cancels current and queued speech, so the new text replaces it instead of
                // waiting behind it.
                if (synthesizer.State != SynthesizerState.Ready)
                {
                    synthesizer.SpeakAsyncCancelAll();
                }

                // Generate SSML
                PromptBuilder promptBuilder = new PromptBuilder();
                promptBuilder.StartVoice(synthesizer.Voice);
                promptBuilder.AppendText(text);
                promptBuilder.EndVoice();

                synthesizer.SpeakAsync(text);
            }
            catch (ArgumentException) { }
        }
    }
}
