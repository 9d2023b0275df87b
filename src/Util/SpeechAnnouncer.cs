using WelneZa.Models;
using WelneZa.Properties;
using System;
using System.Threading.Tasks;
using System.Speech.Synthesis;

namespace WelneZa.Util
{
    /// <summary>
    /// Process-wide announcer; one static synthesizer is shared by every call.
    /// </summary>
    public sealed class SpeechAnnouncer
    {
        private static readonly Lazy<SpeechAnnouncer> speechAnnouncer = new Lazy<SpeechAnnouncer>(Initialize);
        // Null where the host has no speech; the announcements then only reach screen readers.
        private static readonly SpeechSynthesizer synthesizer = OperatingSystem.IsWindows() ? new SpeechSynthesizer() : null;

        /// <summary>
        /// True when an important announcement starts being spoken, false when it has ended or
        /// was cancelled, so article reading can pause meanwhile.
        /// </summary>
        public static event EventHandler<bool> IsImportantSpeaking;

        /// <summary>
        /// Carries the text of each accessible announcement to the view that shows it to screen
        /// readers.
        /// </summary>
        public event EventHandler<string> AccessibleAnnouncement;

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

                synthesizer.SpeakAsync(text);
            }
            catch (ArgumentException) { }
        }

        /// <summary>
        /// Plays the announcement's sound and hands its text to screen readers; the internal
        /// narrator, when on, speaks it too. Empty text announces nothing.
        /// </summary>
        public void AnnounceTextAccessible(SpeechAnnouncement announcement)
        {
            if (string.IsNullOrEmpty(announcement?.Text)) return;

            SoundEffectPlayer.Instance.PlaySound(announcement.Sound);
            AccessibleAnnouncement?.Invoke(this, announcement.Text);

            if (Settings.Default.EnableInternalNarrator)
            {
                _ = AnnounceTextWithSynthesizer(announcement, announcement.IsVeryImportant);
            }
        }

        /// <summary>
        /// Speaks the text with the voice, rate and volume of the settings, read on each call; an
        /// unknown voice leaves the one the synthesizer has. Interrupting cancels what is spoken
        /// now, otherwise the text waits its turn. The task ends when the text has been spoken or
        /// cancelled; it never throws here, a failure faults the task.
        /// </summary>
        public Task AnnounceTextWithSynthesizer(SpeechAnnouncement announcement, bool interrupt)
        {
            if (synthesizer == null || string.IsNullOrEmpty(announcement?.Text)) return Task.CompletedTask;

            var spoken = new TaskCompletionSource();
            Prompt prompt = null;
            void OnSpeakCompleted(object sender, SpeakCompletedEventArgs e)
            {
                if (e.Prompt != prompt) return;
                synthesizer.SpeakCompleted -= OnSpeakCompleted;
                if (announcement.IsVeryImportant) IsImportantSpeaking?.Invoke(this, false);
                spoken.TrySetResult();
            }

            try
            {
                synthesizer.Rate = Settings.Default.SpeechVoiceRate;
                synthesizer.Volume = Settings.Default.SpeechVoiceVolume;
                try
                {
                    synthesizer.SelectVoice(Settings.Default.SpeechVoiceName);
                }
                catch (ArgumentException) { }

                if (interrupt)
                {
                    synthesizer.SpeakAsyncCancelAll();
                }
                if (announcement.IsVeryImportant) IsImportantSpeaking?.Invoke(this, true);
                synthesizer.SpeakCompleted += OnSpeakCompleted;
                prompt = synthesizer.SpeakAsync(announcement.Text);
            }
            catch (Exception e)
            {
                synthesizer.SpeakCompleted -= OnSpeakCompleted;
                if (announcement.IsVeryImportant) IsImportantSpeaking?.Invoke(this, false);
                spoken.TrySetException(e);
            }
            return spoken.Task;
        }
    }
}
