using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Speech.Synthesis;
using System.Text.RegularExpressions;
using WelneZa.Stores;

namespace WelneZa.Util
{
    /// <summary>
    /// Reads the loaded article aloud with its own synthesizer, from a cursor that the word and
    /// sentence steps move. SynthState is the reading state the view shows: it stays Speaking while
    /// an important announcement freezes the voice, and while SpeakCompleted is raised, so its
    /// handler can read on into the next article. Without a synthesizer (no SAPI on this host) the
    /// text and the cursor still work and nothing is spoken.
    /// </summary>
    public class ArticleSpeechService
    {
        private readonly SettingsStore _settingsStore;
        private string _text = string.Empty;
        private List<int> _words = new List<int>();
        private List<int> _sentences = new List<int>();
        private int _cursor;
        private int _spokenFrom;
        private Prompt _prompt;
        private bool _frozen;

        public ArticleSpeechService(SettingsStore settingsStore)
        {
            _settingsStore = settingsStore;
            try
            {
                Synthesizer = new SpeechSynthesizer();
                SpeechApiReflectionHelper.InjectOneCoreVoices(Synthesizer);
                Synthesizer.SpeakProgress += OnSpeakProgress;
                Synthesizer.SpeakCompleted += OnSpeakCompleted;
            }
            catch (Exception) { }
        }

        /// <summary>
        /// The synthesizer the article is read with; null where the host has no speech.
        /// </summary>
        public SpeechSynthesizer Synthesizer { get; }
        public SynthesizerState SynthState { get; private set; } = SynthesizerState.Ready;
        public bool IsTextLoaded { get; private set; }

        public event EventHandler<SynthesizerState> SynthStateChanged;
        /// <summary>
        /// The number of characters of the loaded text read so far; 0 clears the marking.
        /// </summary>
        public event EventHandler<int> WordProgress;
        /// <summary>
        /// Raised only when the text has been read to its end, never for a cancel.
        /// </summary>
        public event Action SpeakCompleted;

        /// <summary>
        /// Replaces the text; HTML entities are decoded so they are not read out. The voice comes
        /// from the settings, or from the paper's language when the voice follows it. Empty text
        /// or a voice that can't be had leaves IsTextLoaded false.
        /// </summary>
        public void LoadText(string text, string lang)
        {
            Reset();
            _text = WebUtility.HtmlDecode(text ?? string.Empty);
            _words = Regex.Matches(_text, @"\S+").Select(m => m.Index).ToList();
            _sentences = Regex.Matches(_text, @"\S[^\n]*?(?:[.!?]+(?=\s|$)|(?=\r?\n)|$)").Select(m => m.Index).ToList();
            IsTextLoaded = _words.Count > 0 && SelectVoice(lang);
        }

        public void Play()
        {
            if (!IsTextLoaded) return;
            SetState(SynthesizerState.Speaking);
            Speak(_cursor, _text.Length);
        }

        public void Pause()
        {
            if (SynthState != SynthesizerState.Speaking) return;
            _frozen = false;
            Try(() => Synthesizer?.Pause());
            SetState(SynthesizerState.Paused);
        }

        public void Resume()
        {
            if (SynthState != SynthesizerState.Paused) return;
            SetState(SynthesizerState.Speaking);
            if (_prompt != null)
                Try(() => Synthesizer?.Resume());
            else
                Speak(_cursor, _text.Length);
        }

        /// <summary>
        /// Stops reading and forgets the text; the state is Ready when this returns.
        /// </summary>
        public void Reset()
        {
            _frozen = false;
            Cancel();
            _text = string.Empty;
            _words.Clear();
            _sentences.Clear();
            _cursor = 0;
            IsTextLoaded = false;
            WordProgress?.Invoke(this, 0);
            SetState(SynthesizerState.Ready);
        }

        public void SkipWord() => StepWord(_words.FirstOrDefault(w => w > _cursor, -1));

        public void PreviousWord() => StepWord(_words.LastOrDefault(w => w < _cursor, -1));

        /// <summary>
        /// Reads on from the start of the next sentence; at the last one nothing changes.
        /// </summary>
        public void SkipSentence() => ReadFrom(_sentences.FirstOrDefault(s => s > _cursor, -1));

        /// <summary>
        /// Reads again from the start of the current sentence, or of the one before when the
        /// cursor stands at a sentence start.
        /// </summary>
        public void RepeatSentence() => ReadFrom(_sentences.LastOrDefault(s => s < _cursor, _sentences.FirstOrDefault(-1)));

        /// <summary>
        /// Pauses the voice while an important announcement speaks; the state stays Speaking.
        /// </summary>
        public void Freeze()
        {
            if (SynthState != SynthesizerState.Speaking || _frozen) return;
            _frozen = true;
            Try(() => Synthesizer?.Pause());
        }

        /// <summary>
        /// Undoes only a Freeze, never a pause the reader chose.
        /// </summary>
        public void UnFreeze()
        {
            if (!_frozen) return;
            _frozen = false;
            if (_prompt != null)
                Try(() => Synthesizer?.Resume());
            else
                Speak(_cursor, _text.Length);
        }

        /// <summary>
        /// Takes effect at once: reading goes on from the current word at the new rate.
        /// </summary>
        public void SetRate(int rate)
        {
            Try(() => { if (Synthesizer != null) Synthesizer.Rate = rate; });
            if (SynthState == SynthesizerState.Speaking && !_frozen) Speak(_cursor, _text.Length);
        }

        /// <summary>
        /// While reading, reading goes on from the word; otherwise the word alone is spoken.
        /// </summary>
        private void StepWord(int word)
        {
            if (word < 0) return;
            MoveTo(word);
            if (SynthState == SynthesizerState.Speaking)
                Speak(word, _text.Length);
            else
                Speak(word, _words.FirstOrDefault(w => w > word, _text.Length));
        }

        private void ReadFrom(int sentence)
        {
            if (sentence < 0) return;
            MoveTo(sentence);
            if (SynthState == SynthesizerState.Speaking)
                Speak(sentence, _text.Length);
            else
                Play();
        }

        private void MoveTo(int position)
        {
            _cursor = position;
            WordProgress?.Invoke(this, position);
        }

        /// <summary>
        /// Speaks the text from start to end in place of whatever is spoken now. Only a prompt
        /// read on to the end of the text counts for SpeakCompleted.
        /// </summary>
        private void Speak(int start, int end)
        {
            Cancel();
            if (Synthesizer == null || _frozen) return;
            Try(() =>
            {
                _spokenFrom = start;
                Prompt prompt = Synthesizer.SpeakAsync(_text.Substring(start, end - start));
                if (end == _text.Length && SynthState == SynthesizerState.Speaking) _prompt = prompt;
            });
        }

        private void Cancel()
        {
            _prompt = null;
            Try(() =>
            {
                if (Synthesizer == null) return;
                Synthesizer.SpeakAsyncCancelAll();
                // A paused synthesizer would keep every later prompt silent; a frozen one stays
                // paused until UnFreeze.
                if (Synthesizer.State == SynthesizerState.Paused && !_frozen) Synthesizer.Resume();
            });
        }

        private bool SelectVoice(string lang)
        {
            if (Synthesizer == null) return true;
            try
            {
                Synthesizer.Rate = _settingsStore.VoiceRate;
                Synthesizer.Volume = _settingsStore.VoiceVolume;
                VoiceInfo languageVoice = _settingsStore.SwitchVoiceLanguageAutomatically && !string.IsNullOrEmpty(lang)
                    ? Synthesizer.GetInstalledVoices().Where(v => v.Enabled).Select(v => v.VoiceInfo)
                        .FirstOrDefault(v => v.Culture.TwoLetterISOLanguageName == lang)
                    : null;
                Synthesizer.SelectVoice(languageVoice?.Name ?? _settingsStore.VoiceName);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        private void OnSpeakProgress(object sender, SpeakProgressEventArgs e)
        {
            if (e.Prompt != _prompt) return;
            _cursor = _spokenFrom + e.CharacterPosition;
            WordProgress?.Invoke(this, _cursor + e.CharacterCount);
        }

        private void OnSpeakCompleted(object sender, SpeakCompletedEventArgs e)
        {
            if (e.Prompt != _prompt || e.Cancelled) return;
            _prompt = null;
            _cursor = 0;
            SpeakCompleted?.Invoke();
            // The handler may have started the next article; otherwise reading has ended.
            if (_prompt == null) SetState(SynthesizerState.Ready);
        }

        private void SetState(SynthesizerState state)
        {
            if (SynthState == state) return;
            SynthState = state;
            SynthStateChanged?.Invoke(this, state);
        }

        private static void Try(Action action)
        {
            try { action(); }
            catch (Exception) { }
        }
    }
}
