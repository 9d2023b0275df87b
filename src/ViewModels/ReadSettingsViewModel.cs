/*
 * Edits a working copy of six reading settings in a modal. LoadViewModel copies the current values
 * from SettingsStore, and the view then edits the properties here, which change only these fields.
 * SaveReadSettingsCommand receives this view model and the store. CloseModalCommand gets only the
 * navigation service, so closing through it leaves the store as it was.
 */
using WelneZa.Stores;
using System.Windows.Input;
using WelneZa.Commands;
using WelneZa.Services;

namespace WelneZa.ViewModels
{
    public class ReadSettingsViewModel : ViewModelBase
    {
        /// <summary>
        /// Each setter stores the value and notifies the view; nothing here writes to
        /// SettingsStore.
        /// </summary>
        private bool _switchLanguage;
        public bool SwitchLanguage
        {
            get => _switchLanguage;
            set
            {
                _switchLanguage = value;
                OnPropertyChanged(nameof(SwitchLanguage));
            }
        }

        private bool _markSpeech;
        public bool MarkSpeech
        {
            get => _markSpeech;
            set
            {
                _markSpeech = value;
                OnPropertyChanged(nameof(MarkSpeech));
            }
        }

        private bool _playArticleAutomatically;
        public bool PlayArticleAutomatically
        {
            get => _playArticleAutomatically;
            set
            {
                _playArticleAutomatically = value;
                OnPropertyChanged(nameof(PlayArticleAutomatically));
            }
        }

        private bool _showTitleAndDateOfArticle;
        public bool ShowTitleAndDateOfArticle
        {
            get => _showTitleAndDateOfArticle;
            set
            {
                _showTitleAndDateOfArticle = value;
                OnPropertyChanged(nameof(ShowTitleAndDateOfArticle));
            }
        }

        private bool _setKioskTabPosition;
        public bool SetKioskTabPosition
        {
            get => _setKioskTabPosition;
            set
            {
                _setKioskTabPosition = value;
                OnPropertyChanged(nameof(SetKioskTabPosition));
            }
        }

        private bool _getFavoritePapers;
        public bool GetFavoritePapers
        {
            get => _getFavoritePapers;
            set
            {
                _getFavoritePapers = value;
                OnPropertyChanged(nameof(GetFavoritePapers));
            }
        }

        public ICommand SaveReadSettingsCommand { get; }
        public ICommand CloseModalCommand { get; }

        /// <summary>
        /// The constructor leaves all six flags false, so callers should use LoadViewModel to start
        /// from the stored values. The same close navigation service goes to both the save command
        /// and the close command.
        /// </summary>
        public ReadSettingsViewModel(SettingsStore settingsStore, INavigationService closeModalNavigationService)
        {
            SaveReadSettingsCommand = new SaveReadSettingsCommand(this, settingsStore, closeModalNavigationService);
            CloseModalCommand = new NavigateCommand(closeModalNavigationService);
        }

        /// <summary>
        /// The property names differ from the store names. SwitchLanguage comes from
        /// SwitchVoiceLanguageAutomatically, MarkSpeech from MarkSpeechOutput,
        /// PlayArticleAutomatically from AutoArticlePlay, SetKioskTabPosition from
        /// EnableKioskTabPosition, and GetFavoritePapers from GetFavoritePapersOnStartup. A new
        /// setting needs both a property and a line in this initializer.
        /// </summary>
        public static ReadSettingsViewModel LoadViewModel(SettingsStore settingsStore, INavigationService closeModalNavigationService)
        {
            return new ReadSettingsViewModel(settingsStore, closeModalNavigationService)
            {
                SwitchLanguage = settingsStore.SwitchVoiceLanguageAutomatically,
                MarkSpeech = settingsStore.MarkSpeechOutput,
                PlayArticleAutomatically = settingsStore.AutoArticlePlay,
                SetKioskTabPosition = settingsStore.EnableKioskTabPosition,
                GetFavoritePapers = settingsStore.GetFavoritePapersOnStartup,
                ShowTitleAndDateOfArticle = settingsStore.ShowTitleAndDateOfArticle
            };
        }
    }
}
