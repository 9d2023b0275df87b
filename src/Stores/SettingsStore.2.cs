using WelneZa.Properties;
using System;

namespace WelneZa.Stores
{
    /// <summary>
    /// A cache over Settings.Default. Fields are read once when the store is built, so later writes
    /// to Settings.Default made elsewhere are not seen here.
    /// </summary>
    public class SettingsStore
    {
        // Custom events
        public event Action SplitScreenChanged;
        public event Action ArticleBackgroundChanged;
        public event Action MarkSpeechOutputChanged;
        public event Action ArticleFontChanged;
        public event Action VoiceChanged;
        public event Action VoiceEnabledChanged;

        #region Settings fields
        // Read values from Settings.Default, write them back in the setters
        // and call Settings.Default.Save to persist between sessions
        private bool _splitVertically = Settings.Default.SplitVertically;
        private bool _lightBackground = Settings.Default.LightBackground;
        private bool _markSpeechOutput = Settings.Default.MarkSpeechOutput;
        private double _articleZoom = Settings.Default.ArticleZoom;
        private string _articleFont = Settings.Default.ArticleFont;
        private bool _autoArticlePlay = Settings.Default.AutoArticlePlay;
        private string _voiceName = Settings.Default.SpeechVoiceName;
        private int _voiceRate = Settings.Default.SpeechVoiceRate;
        private int _voiceVolume = Settings.Default.SpeechVoiceVolume;
        private bool _voiceDisabled = Settings.Default.SpeechVoiceDisabled;
        private bool _speechAnnouncements = Settings.Default.SpeechAnnouncements;
        private string _audioOutputFolder = Settings.Default.AudioOutputFolder;
        private int _kioskTabPosition = Settings.Default.KioskTabPosition;
        private bool _setKioskTabPosition = Settings.Default.SetKioskTabPosition;

        public bool SplitVertically
        {
            get
            {
                return _splitVertically;
            }
            // Setters have no equality check: assigning the current value still saves and raises
            // the event. No value is validated.
            set
            {
                _splitVertically = value;
                Settings.Default.SplitVertically = _splitVertically;
                OnSplitScreenChanged();
            }
        }

        public bool LightBackground
        {
            get
            {
                return _lightBackground;
            }
            set
            {
                _lightBackground = value;
                Settings.Default.LightBackground = _lightBackground;
                OnArticleBackgroundChanged();
            }
        }

        public bool MarkSpeechOutput
        {
            get
            {
                return _markSpeechOutput;
            }
            set
            {
                _markSpeechOutput = value;
                Settings.Default.MarkSpeechOutput = _markSpeechOutput;
                OnMarkSpeechOutputChanged();
            }
        }

        public double ArticleZoom
        {
            get
            {
                return _articleZoom;
            }
            // ArticleZoom and ArticleFont share ArticleFontChanged, so a handler cannot tell which
            // one changed.
            set
            {
                _articleZoom = value;
                Settings.Default.ArticleZoom = _articleZoom;
                OnArticleFontChanged();
            }
        }

        public string ArticleFont
        {
            get
            {
                return _articleFont;
            }
            set
            {
                _articleFont = value;
                Settings.Default.ArticleFont = _articleFont;
                OnArticleFontChanged();
            }
        }

        public bool AutoArticlePlay
        {
            get
            {
                return _autoArticlePlay;
            }
            // Saved at once, but no event is raised. The same holds for SpeechAnnouncements,
            // AudioOutputFolder, KioskTabPosition and SetKioskTabPosition.
            set
            {
                _autoArticlePlay = value;
                Settings.Default.AutoArticlePlay = _autoArticlePlay;
                Settings.Default.Save();
            }
        }

        public string VoiceName
        {
            get
            {
                return _voiceName;
            }
            // VoiceName, VoiceRate and VoiceVolume all raise VoiceChanged; VoiceDisabled raises
            // VoiceEnabledChanged instead.
            set
            {
                _voiceName = value;
                // SpeechAnnouncer reads Settings.Default on each call, so the next announcement
                // uses the new value.
                Settings.Default.SpeechVoiceName = _voiceName;
                OnVoiceChanged();
            }
        }

        public int VoiceRate
        {
            get
            {
                return _voiceRate;
            }
            set
            {
                _voiceRate = value;
                Settings.Default.SpeechVoiceRate = _voiceRate;
                OnVoiceChanged();
            }
        }

        public int VoiceVolume
        {
            get
            {
                return _voiceVolume;
            }
            set
            {
                _voiceVolume = value;
                Settings.Default.SpeechVoiceVolume = _voiceVolume;
                OnVoiceChanged();
            }
        }

        public bool VoiceDisabled
        {
            get
            {
                return _voiceDisabled;
            }
            set
            {
                _voiceDisabled = value;
                Settings.Default.SpeechVoiceDisabled = _voiceDisabled;
                OnVoiceEnabledChanged();
            }
        }

        public bool SpeechAnnouncements
        {
            get
            {
                return _speechAnnouncements;
            }
            // No subscriber is notified; readers such as SpeechAnnouncer pick the value up from
            // Settings.Default.
            set
            {
                _speechAnnouncements = value;
                Settings.Default.SpeechAnnouncements = _speechAnnouncements;
                Settings.Default.Save();
            }
        }

        public string AudioOutputFolder
        {
            get
            {
                return _audioOutputFolder;
            }
            set
            {
                _audioOutputFolder = value;
                Settings.Default.AudioOutputFolder = _audioOutputFolder;
                Settings.Default.Save();
            }
        }

        public int KioskTabPosition
        {
            get
            {
                return _kioskTabPosition;
            }
            set
            {
                _kioskTabPosition = value;
                Settings.Default.KioskTabPosition = _kioskTabPosition;
                Settings.Default.Save();
            }
        }

        public bool SetKioskTabPosition
        {
            get
            {
                return _setKioskTabPosition;
            }
            set
            {
                _setKioskTabPosition = value;
                Settings.Default.SetKioskTabPosition = _setKioskTabPosition;
                Settings.Default.Save();
            }
        }
        #endregion

        #region EventHandlers
        /// <summary>
        /// Each handler saves before raising its event, so subscribers see values that are already
        /// persisted.
        /// </summary>
        private void OnSplitScreenChanged()
        {
            Settings.Default.Save();
            SplitScreenChanged?.Invoke();
        }

        private void OnArticleBackgroundChanged()
        {
            Settings.Default.Save();
            ArticleBackgroundChanged?.Invoke();
        }

        private void OnMarkSpeechOutputChanged()
        {
            Settings.Default.Save();
            MarkSpeechOutputChanged?.Invoke();
        }

        private void OnArticleFontChanged()
        {
            Settings.Default.Save();
            ArticleFontChanged?.Invoke();
        }

        private void OnVoiceChanged()
        {
            Settings.Default.Save();
            VoiceChanged?.Invoke();
        }

        private void OnVoiceEnabledChanged()
        {
            Settings.Default.Save();
            VoiceEnabledChanged?.Invoke();
        }
        #endregion
    }
}
