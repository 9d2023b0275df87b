using WelneZa.Commands;
using WelneZa.Commands.Kiosk;
using WelneZa.Resources;
using WelneZa.Services;
using WelneZa.Stores;
using System.Windows.Input;

namespace WelneZa.ViewModels {

    /// <summary>
    /// The menu bar has no state of its own. Every property reads the kiosk, user or settings
    /// stores and is refreshed from their change events.
    /// </summary>
    public class MenuBarViewModel : ViewModelBase {

        #region Fields

        private readonly KioskStore _kioskStore;
        private readonly UserStore _userStore;
        private readonly SettingsStore _settingsStore;
        private readonly ModalNavigationStore _modalNavigationStore;

        #endregion Fields

        #region Properties

        /// <summary>
        /// When nobody is logged in, the null user name gives the label followed by a trailing
        /// space.
        /// </summary>
        public string LogoutText => LocalizedStrings.Instance["MenuItemLogout"] + " " + _userStore.CurrentUser?.UserName;

        public bool UserIsLoggedIn => _userStore.UserIsLoggedIn;

        public string MenuItemRemoveIssue {
            get {
                if (_kioskStore.CurrentIssue == null) {
                    return LocalizedStrings.Instance["MenuItemRemoveIssueNull"];
                } else {
                    // The localized format takes the paper name as {0} and the short date as {1}.
                    // A resource lacking those placeholders would drop or throw on them.
                    return string.Format(LocalizedStrings.Instance["MenuItemRemoveIssue"], _kioskStore.CurrentIssue.PaperName, _kioskStore.CurrentIssue.DateStringShort);
                }
            }
        }

        public string MenuItemAddFavoritePaper {
            get {
                if (_kioskStore.CurrentPaper == null) {
                    return LocalizedStrings.Instance["MenuItemAddToFavoritesNull"];
                } else {
                    // Formats the Paper object itself, so the menu shows whatever its ToString
                    // returns.
                    return string.Format(LocalizedStrings.Instance["MenuItemAddToFavorites"], _kioskStore.CurrentPaper);
                }
            }
        }

        public string MenuItemRemoveFavoritePaper {
            get {
                if (_kioskStore.CurrentFavoritePaper == null) {
                    return LocalizedStrings.Instance["MenuItemRemoveFavoritePaperNull"];
                } else {
                    return string.Format(LocalizedStrings.Instance["MenuItemRemoveFavoritePaper"], _kioskStore.CurrentFavoritePaper);
                }
            }
        }

        /// <summary>
        /// Refreshed only on CurrentPaperChanged. Toggling IsFavorite on the same paper does not
        /// update this flag until the selection changes.
        /// </summary>
        public bool CurrentPaperIsFavorite => _kioskStore.CurrentPaper != null && _kioskStore.CurrentPaper.IsFavorite;

        public bool SplitVertically {
            get => _settingsStore.SplitVertically;
            set => _settingsStore.SplitVertically = value;
        }

        /// <summary>
        /// SplitVertically and SplitHorizontally are two views of one setting, so radio-style menu
        /// items stay exclusive. Setting either one to false selects the other.
        /// </summary>
        public bool SplitHorizontally {
            get => !_settingsStore.SplitVertically;
            set => _settingsStore.SplitVertically = !value;
        }

        public bool ArticleBackgroundLight {
            get => _settingsStore.LightBackground;
            set => _settingsStore.LightBackground = value;
        }

        /// <summary>
        /// Same pairing as the split properties, over LightBackground.
        /// </summary>
        public bool ArticleBackgroundDark {
            get => !_settingsStore.LightBackground;
            set => _settingsStore.LightBackground = !value;
        }

        public bool ModalIsOpen => _modalNavigationStore.IsOpen;

        #endregion Properties

        #region Commands

        public ICommand GetIssueCommand { get; }
        public ICommand GetPapersCommand { get; }
        public ICommand PausePlayArticleCommand { get; }
        public ICommand ResetArticleCommand { get; }
        public ICommand CopyArticleCommand { get; }
        public ICommand NextArticleCommand { get; }
        public ICommand PreviousArticleCommand { get; }
        public ICommand NextSectionCommand { get; }
        public ICommand PreviousSectionCommand { get; }
        public ICommand ConvertArticleCommand { get; }
        public ICommand ConvertPaperCommand { get; }
        public ICommand ShutDownCommand { get; }

        public ICommand RemoveFromSavedPapersCommand { get; }
        public ICommand RemoveAllSavedPapersCommand { get; }

        public ICommand AddFavoritePaperCommand { get; }
        public ICommand RemoveFavoritePaperCommand { get; }
        public ICommand ClearFavoritePapersCommand { get; }

        public ICommand FontSizeUpCommand { get; }
        public ICommand FontSizeDownCommand { get; }

        public ICommand FocusOnElementCommand { get; }

        public ICommand LoginCommand { get; }
        public ICommand LogoutCommand { get; }
        public ICommand OpenVoiceSettingsCommand { get; }
        public ICommand OpenReadSettingsCommand { get; }
        public ICommand OpenAudioFolderDialogCommand { get; }
        public ICommand OpenUserManualCommand { get; }
        public ICommand OpenShortcutsCommand { get; }
        public ICommand OpenAboutCommand { get; }

        #endregion Commands

        public MenuBarViewModel(KioskBrowserViewModel kioskBrowserViewModel, ArticleBrowserViewModel articleBrowserViewModel, KioskStore kioskStore, UserStore userStore, SettingsStore settingsStore, ModalNavigationStore modalNavigationStore, IApiService apiService, INavigationService loginNavigationService, INavigationService voiceSettingsNavigationService, INavigationService readSettingsNavigationService, INavigationService shortcutsNavigationService, INavigationService infoNavigationService, IDisplayForegroundService articleAudioService, IDisplayForegroundService paperAudioService) {

            _kioskStore = kioskStore;
            _userStore = userStore;
            _settingsStore = settingsStore;
            _modalNavigationStore = modalNavigationStore;

            /* commands */
            GetIssueCommand = new GetIssueCommand(kioskBrowserViewModel, kioskStore, apiService);
            GetPapersCommand = new GetPapersCommand(kioskBrowserViewModel, kioskStore, userStore, apiService);
            PausePlayArticleCommand = new SpeakArticleCommand(articleBrowserViewModel, settingsStore);
            ResetArticleCommand = new ResetArticleCommand(articleBrowserViewModel);
            CopyArticleCommand = new CopyArticleCommand(articleBrowserViewModel);
            PreviousSectionCommand = new PreviousSectionCommand(articleBrowserViewModel);
            PreviousArticleCommand = new PreviousArticleCommand(articleBrowserViewModel);
            NextArticleCommand = new NextArticleCommand(articleBrowserViewModel);
            NextSectionCommand = new NextSectionCommand(articleBrowserViewModel);
            // One command type serves both conversions. Only the foreground service differs, which
            // decides whether the article or the whole paper is converted.
            ConvertArticleCommand = new ConvertToAudioCommand(articleBrowserViewModel, settingsStore, articleAudioService);
            ConvertPaperCommand = new ConvertToAudioCommand(articleBrowserViewModel, settingsStore, paperAudioService);
            ShutDownCommand = new ShutDownCommand();
            // These commands act on the shared KioskBrowserViewModel instance, so menu actions
            // update the same lists the kiosk pane shows.
            RemoveFromSavedPapersCommand = new DeleteIssueCommand(kioskBrowserViewModel, kioskStore);
            RemoveAllSavedPapersCommand = new DeleteAllIssuesCommand(kioskBrowserViewModel, kioskStore);
            AddFavoritePaperCommand = new AddFavoritePaperCommand(kioskBrowserViewModel, kioskStore);
            RemoveFavoritePaperCommand = new DeleteFavoritePaperCommand(kioskBrowserViewModel, kioskStore);
            ClearFavoritePapersCommand = new DeleteAllFavoritePapersCommand(kioskBrowserViewModel, kioskStore);
            FontSizeUpCommand = new FontSizeUpCommand(articleBrowserViewModel, settingsStore);
            FontSizeDownCommand = new FontSizeDownCommand(articleBrowserViewModel, settingsStore);
            FocusOnElementCommand = new FocusOnElementCommand(kioskBrowserViewModel, articleBrowserViewModel);

            LoginCommand = new NavigateCommand(loginNavigationService);
            // Logout needs the kiosk view model so it can clear lists that belong to the departing
            // user.
            LogoutCommand = new LogoutCommand(apiService, userStore, kioskStore, kioskBrowserViewModel);
            OpenVoiceSettingsCommand = new NavigateCommand(voiceSettingsNavigationService);
            OpenReadSettingsCommand = new NavigateCommand(readSettingsNavigationService);
            OpenAudioFolderDialogCommand = new SetAudioOutputFolderCommand(settingsStore);
            OpenUserManualCommand = new OpenUserManualCommand();
            OpenShortcutsCommand = new NavigateCommand(shortcutsNavigationService);
            OpenAboutCommand = new NavigateCommand(infoNavigationService);

            _kioskStore.CurrentIssueChanged += OnKioskCurrentIssueChanged;
            _kioskStore.CurrentPaperChanged += OnKioskCurrentPaperChanged;
            _kioskStore.CurrentFavoritePaperChanged += OnKioskCurrentFavoritePaperChanged;

            _userStore.CurrentUserChanged += OnCurrentUserChanged;
            _modalNavigationStore.CurrentViewModelChanged += OnCurrentModalViewModelChanged;
        }

        #region Event handler

        private void OnKioskCurrentIssueChanged() {
            OnPropertyChanged(nameof(MenuItemRemoveIssue));
        }

        private void OnKioskCurrentPaperChanged() {
            OnPropertyChanged(nameof(CurrentPaperIsFavorite));
            OnPropertyChanged(nameof(MenuItemAddFavoritePaper));
        }

        private void OnKioskCurrentFavoritePaperChanged() {
            OnPropertyChanged(nameof(MenuItemRemoveFavoritePaper));
        }

        private void OnCurrentUserChanged() {
            OnPropertyChanged(nameof(UserIsLoggedIn));
            OnPropertyChanged(nameof(LogoutText));
        }

        private void OnCurrentModalViewModelChanged() {
            OnPropertyChanged(nameof(ModalIsOpen));
        }

        /// <summary>
        /// Unsubscribes from every store event hooked in the constructor. The stores outlive this
        /// view model and would otherwise keep it alive and keep calling it.
        /// </summary>
        public override void Dispose() {
            _kioskStore.CurrentIssueChanged -= OnKioskCurrentIssueChanged;
            _kioskStore.CurrentPaperChanged -= OnKioskCurrentPaperChanged;
            _kioskStore.CurrentFavoritePaperChanged -= OnKioskCurrentFavoritePaperChanged;

            _userStore.CurrentUserChanged -= OnCurrentUserChanged;
            _modalNavigationStore.CurrentViewModelChanged -= OnCurrentModalViewModelChanged;

            base.Dispose();
        }

        #endregion Event handler
    }
}
