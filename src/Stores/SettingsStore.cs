/*
 * Keeps the reader's preferences in fields that are filled once from Settings.Default when the
 * store is created, so the getters never reread the settings after that. Every setter puts the new
 * value in its field, copies it into Settings.Default and saves at once. Some setters save
 * directly. Others go through a private On...Changed helper, which saves first and then raises the
 * matching event, so a handler that reads Settings.Default already sees the saved value. Setters
 * do not compare the old and new values: assigning the same value again still saves and still
 * raises the event.
 */
using WelneZa.Properties;
using System;

namespace WelneZa.Stores
{
    public class SettingsStore
    {
        #region Reader
        /// <summary>
        /// Field initializers run when the store is constructed. A change made later to
        /// Settings.Default outside this class is not seen by the getter until a new SettingsStore
        /// is created.
        /// </summary>
        private bool _splitVertically = Settings.Default.SplitVertically;
        public bool SplitVertically
        {
            get => _splitVertically;
            set
            {
                _splitVertically = value;
                Settings.Default.SplitVertically = _splitVertically;
                // Raises SplitScreenChanged, whose name differs from the property's, so
                // subscribers must know this pairing.
                OnSplitScreenChanged();
            }
        }

        /// <summary>
        /// Holds a plain int with no range check: any value, including a negative one, is saved and
        /// passed on through SelectedThemeChanged.
        /// </summary>
        private int _selectedTheme = Settings.Default.SelectedTheme;
        public int SelectedTheme
        {
            get => _selectedTheme;
            set
            {
                _selectedTheme = value;
                Settings.Default.SelectedTheme = _selectedTheme;
                OnSelectedThemeChanged();
            }
        }

        private bool _markSpeechOutput = Settings.Default.MarkSpeechOutput;
        public bool MarkSpeechOutput
        {
            get => _markSpeechOutput;
            set
            {
                _markSpeechOutput = value;
                Settings.Default.MarkSpeechOutput = _markSpeechOutput;
                OnMarkSpeechOutputChanged();
            }
        }

        /// <summary>
        /// Any double is accepted as it is, with no clamping. For example, 1.5 is stored and saved
        /// as 1.5, and 0 or a negative value is stored the same way.
        /// </summary>
        private double _articleZoom = Settings.Default.ArticleZoom;
        public double ArticleZoom
        {
            get => _articleZoom;
            set
            {
                _articleZoom = value;
                Settings.Default.ArticleZoom = _articleZoom;
                OnArticleZoomChanged();
                ArticleFontChanged?.Invoke();
            }
        }

        /// <summary>
        /// Raises ArticleFontChanged, which ArticleZoom raises too.
        /// </summary>
        private string _articleFont = Settings.Default.ArticleFont;
        public string ArticleFont
        {
            get => _articleFont;
            set
            {
                _articleFont = value;
                Settings.Default.ArticleFont = _articleFont;
                OnArticleFontChanged();
            }
        }

        /// <summary>
        /// Like the other flags without an event, a change here is only persisted; code that cares
        /// must read the property when it needs it.
        /// </summary>
        private bool _autoArticlePlay = Settings.Default.AutoArticlePlay;
        public bool AutoArticlePlay
        {
            get => _autoArticlePlay;
            set
            {
                _autoArticlePlay = value;
                Settings.Default.AutoArticlePlay = _autoArticlePlay;
                Settings.Default.Save();
            }
        }

        private bool _showTitleAndDateOfArticle = Settings.Default.ShowTitleAndDateOfArticle;
        public bool ShowTitleAndDateOfArticle
        {
            get => _showTitleAndDateOfArticle;
            set
            {
                _showTitleAndDateOfArticle = value;
                Settings.Default.ShowTitleAndDateOfArticle = _showTitleAndDateOfArticle;
                OnShowTitleAndDateOfArticleChanged();
            }
        }
        #endregion
        #region Speech
        /// <summary>
        /// The name is stored as given, with no check that such a voice exists; the same goes for
        /// null or an empty string.
        /// </summary>
        private string _voiceName = Settings.Default.SpeechVoiceName;
        public string VoiceName
        {
            get => _voiceName;
            set
            {
                _voiceName = value;
                Settings.Default.SpeechVoiceName = _voiceName;
                // Shares VoiceChanged with VoiceVolume, so a handler cannot tell which of the two
                // changed and should reread both.
                OnVoiceChanged();
            }
        }

        /// <summary>
        /// Unlike VoiceName and VoiceVolume, a rate change raises no VoiceChanged. VoiceChanged
        /// handlers therefore do not learn of it and pick it up only on their next read.
        /// </summary>
        private int _voiceRate = Settings.Default.SpeechVoiceRate;
        public int VoiceRate
        {
            get => _voiceRate;
            set
            {
                _voiceRate = value;
                Settings.Default.SpeechVoiceRate = _voiceRate;
                Settings.Default.Save();
            }
        }

        /// <summary>
        /// Plain int with no range check; the value reaches Settings.Default and the VoiceChanged
        /// handlers unchanged.
        /// </summary>
        private int _voiceVolume = Settings.Default.SpeechVoiceVolume;
        public int VoiceVolume
        {
            get => _voiceVolume;
            set
            {
                _voiceVolume = value;
                Settings.Default.SpeechVoiceVolume = _voiceVolume;
                OnVoiceChanged();
            }
        }

        private bool _voiceDisabled = Settings.Default.SpeechVoiceDisabled;
        public bool VoiceDisabled
        {
            get => _voiceDisabled;
            set
            {
                _voiceDisabled = value;
                Settings.Default.SpeechVoiceDisabled = _voiceDisabled;
                // Raises VoiceEnabledChanged rather than an event named after this property;
                // handlers read VoiceDisabled for the new value.
                OnVoiceEnabledChanged();
            }
        }

        /// <summary>
        /// Saved only, with no event; whoever speaks announcements has to check this flag each
        /// time.
        /// </summary>
        private bool _speechAnnouncements = Settings.Default.SpeechAnnouncements;
        public bool SpeechAnnouncements
        {
            get => _speechAnnouncements;
            set
            {
                _speechAnnouncements = value;
                Settings.Default.SpeechAnnouncements = _speechAnnouncements;
                Settings.Default.Save();
            }
        }

        /// <summary>
        /// This flag and EnableWindowsNarrator are independent: setting one never changes the
        /// other, and both can be true at once.
        /// </summary>
        private bool _enableInternalNarrator = Settings.Default.EnableInternalNarrator;
        public bool EnableInternalNarrator
        {
            get => _enableInternalNarrator;
            set
            {
                _enableInternalNarrator = value;
                Settings.Default.EnableInternalNarrator = _enableInternalNarrator;
                OnEnableInternalNarratorChanged();
            }
        }

        private bool _enableWindowsNarrator = Settings.Default.EnableWindowsNarrator;
        public bool EnableWindowsNarrator
        {
            get => _enableWindowsNarrator;
            set
            {
                _enableWindowsNarrator = value;
                Settings.Default.EnableWindowsNarrator = _enableWindowsNarrator;
                OnEnableWindowsNarratorChanged();
            }
        }

        /// <summary>
        /// Persisted only, with no event.
        /// </summary>
        private bool _switchVoiceLanguageAutomatically = Settings.Default.SwitchVoiceLanguageAutomatically;
        public bool SwitchVoiceLanguageAutomatically
        {
            get => _switchVoiceLanguageAutomatically;
            set
            {
                _switchVoiceLanguageAutomatically = value;
                Settings.Default.SwitchVoiceLanguageAutomatically = _switchVoiceLanguageAutomatically;
                Settings.Default.Save();
            }
        }

        /// <summary>
        /// A one-shot flag like this survives restarts because the setter saves at once.
        /// </summary>
        private bool _isNarratorShortcutAnnounced = Settings.Default.IsNarratorShortcutAnnounced;
        public bool IsNarratorShortcutAnnounced
        {
            get => _isNarratorShortcutAnnounced;
            set
            {
                _isNarratorShortcutAnnounced = value;
                Settings.Default.IsNarratorShortcutAnnounced = _isNarratorShortcutAnnounced;
                Settings.Default.Save();
            }
        }
        #endregion
        #region Audio
        /// <summary>
        /// The folder path is stored as given; nothing here checks that it exists or can be written
        /// to.
        /// </summary>
        private string _audioOutputFolder = Settings.Default.AudioOutputFolder;
        public string AudioOutputFolder
        {
            get => _audioOutputFolder;
            set
            {
                _audioOutputFolder = value;
                Settings.Default.AudioOutputFolder = _audioOutputFolder;
                Settings.Default.Save();
            }
        }
        #endregion
        #region Kiosk
        /// <summary>
        /// Stored as a plain int, with no range check and no event; it is persisted alongside
        /// EnableKioskTabPosition.
        /// </summary>
        private int _kioskTabPosition = Settings.Default.KioskTabPosition;
        public int KioskTabPosition
        {
            get => _kioskTabPosition;
            set
            {
                _kioskTabPosition = value;
                Settings.Default.KioskTabPosition = _kioskTabPosition;
                Settings.Default.Save();
            }
        }

        /// <summary>
        /// Independent of KioskTabPosition: switching this off leaves the stored position in place.
        /// </summary>
        private bool _enableKioskTabPosition = Settings.Default.EnableKioskTabPosition;
        public bool EnableKioskTabPosition
        {
            get => _enableKioskTabPosition;
            set
            {
                _enableKioskTabPosition = value;
                Settings.Default.EnableKioskTabPosition = _enableKioskTabPosition;
                Settings.Default.Save();
            }
        }
        #endregion
        #region Favorite
        /// <summary>
        /// Stored as a string identifier, with no check against the favourites kept by KioskStore.
        /// </summary>
        private string _selectedFavoritePaper = Settings.Default.SelectedFavoritePaper;
        public string SelectedFavoritePaper
        {
            get => _selectedFavoritePaper;
            set
            {
                _selectedFavoritePaper = value;
                Settings.Default.SelectedFavoritePaper = _selectedFavoritePaper;
                Settings.Default.Save();
            }
        }
        #endregion
        #region Download
        /// <summary>
        /// Persisted only; the value is read at whatever point the caller checks it.
        /// </summary>
        private bool _getFavoritePapersOnStartup = Settings.Default.GetFavoritePapersOnStartup;
        public bool GetFavoritePapersOnStartup
        {
            get => _getFavoritePapersOnStartup;
            set
            {
                _getFavoritePapersOnStartup = value;
                Settings.Default.GetFavoritePapersOnStartup = _getFavoritePapersOnStartup;
                Settings.Default.Save();
            }
        }
        #endregion

        #region Events
        /// <summary>
        /// Each helper below saves before it invokes, so a handler that throws cannot stop the
        /// save. The null-conditional call makes having no subscribers a no-op.
        /// </summary>
        public event Action SplitScreenChanged;
        private void OnSplitScreenChanged()
        {
            Settings.Default.Save();
            SplitScreenChanged?.Invoke();
        }

        public event Action SelectedThemeChanged;
        private void OnSelectedThemeChanged()
        {
            Settings.Default.Save();
            SelectedThemeChanged?.Invoke();
        }

        public event Action MarkSpeechOutputChanged;
        private void OnMarkSpeechOutputChanged()
        {
            Settings.Default.Save();
            MarkSpeechOutputChanged?.Invoke();
        }

        public event Action ArticleZoomChanged;
        private void OnArticleZoomChanged()
        {
            Settings.Default.Save();
            ArticleZoomChanged?.Invoke();
        }

        /// <summary>
        /// Raised for both ArticleFont and ArticleZoom changes.
        /// </summary>
        public event Action ArticleFontChanged;
        private void OnArticleFontChanged()
        {
            Settings.Default.Save();
            ArticleFontChanged?.Invoke();
        }

        /// <summary>
        /// Raised for both VoiceName and VoiceVolume changes.
        /// </summary>
        public event Action VoiceChanged;
        private void OnVoiceChanged()
        {
            Settings.Default.Save();
            VoiceChanged?.Invoke();
        }

        /// <summary>
        /// Raised when VoiceDisabled changes.
        /// </summary>
        public event Action VoiceEnabledChanged;
        private void OnVoiceEnabledChanged()
        {
            Settings.Default.Save();
            VoiceEnabledChanged?.Invoke();
        }

        public event Action ShowTitleAndDateOfArticleChanged;
        private void OnShowTitleAndDateOfArticleChanged()
        {
            Settings.Default.Save();
            ShowTitleAndDateOfArticleChanged?.Invoke();
        }

        public event Action EnableInternalNarratorChanged;
        private void OnEnableInternalNarratorChanged()
        {
            Settings.Default.Save();
            EnableInternalNarratorChanged?.Invoke();
        }

        public event Action EnableWindowsNarratorChanged;
        private void OnEnableWindowsNarratorChanged()
        {
            Settings.Default.Save();
            EnableWindowsNarratorChanged?.Invoke();
        }
        #endregion
    }
}
