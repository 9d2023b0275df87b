using WelneZa.Commands;
using WelneZa.Services;
using WelneZa.Stores;
using System.Windows.Input;

namespace WelneZa.ViewModels
{
    /// <summary>
    /// Edits the reading options in a modal dialog. The properties hold copies, and their setters
    /// never touch SettingsStore.
    /// </summary>
    public class ReadSettingsViewModel : ViewModelBase
    {
        private bool _markSpeech;
        public bool MarkSpeech
        {
            get
            {
                return _markSpeech;
            }
            set
            {
                _markSpeech = value;
                OnPropertyChanged(nameof(MarkSpeech));
            }
        }

        private bool _playArticleAutomatically;
        public bool PlayArticleAutomatically
        {
            get
            {
                return _playArticleAutomatically;
            }
            set
            {
                _playArticleAutomatically = value;
                OnPropertyChanged(nameof(PlayArticleAutomatically));
            }
        }

        private bool _setKioskTabPosition;
        public bool SetKioskTabPosition
        {
            get
            {
                return _setKioskTabPosition;
            }
            set
            {
                _setKioskTabPosition = value;
                OnPropertyChanged(nameof(SetKioskTabPosition));
            }
        }

        // Button commands
        public ICommand SaveReadSettingsCommand { get; }
        public ICommand CloseModalCommand { get; }

        public ReadSettingsViewModel(SettingsStore settingsStore, INavigationService closeModalNavigationService)
        {
            SaveReadSettingsCommand = new SaveReadSettingsCommand(this, settingsStore, closeModalNavigationService);
            // Closing uses the same navigation service as saving, but nothing in this class writes
            // the copies back.
            CloseModalCommand = new NavigateCommand(closeModalNavigationService);
        }

        /// <summary>
        /// The initializer runs after the constructor, so the checkboxes start from the values held
        /// in settingsStore.
        /// </summary>
        public static ReadSettingsViewModel LoadViewModel(SettingsStore settingsStore, INavigationService closeModalNavigationService)
        {
            ReadSettingsViewModel readSettingsViewModel = new ReadSettingsViewModel(settingsStore, closeModalNavigationService)
            {
                MarkSpeech = settingsStore.MarkSpeechOutput,
                PlayArticleAutomatically = settingsStore.AutoArticlePlay,
                SetKioskTabPosition = settingsStore.SetKioskTabPosition
            };

            return readSettingsViewModel;
        }
    }
}
