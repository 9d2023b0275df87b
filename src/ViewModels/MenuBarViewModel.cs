/*
 * Exposes the app's menu ribbons as bindable state and commands. The constructor builds every
 * command over the stores, view models and services it is given, then subscribes to store change
 * events. Each handler re-raises PropertyChanged for the menu properties derived from that store,
 * so labels, check states and visibility follow the stores without holding copies here. The
 * command classes do the work; this class only wires them. At construction it may start the
 * Windows narrator and announce the narrator shortcut. Dispose undoes the subscriptions and
 * disposes the narrator when the flag says this app started it.
 */
using WelneZa.Commands;
using WelneZa.Stores;
using WelneZa.Models;
using System.Windows.Input;
using WelneZa.Services.Firebase;
using WelneZa.Commands.Article;
using WelneZa.Commands.Settings;
using WelneZa.Commands.Narrator;
using WelneZa.Commands.Speech;
using WelneZa.Commands.Kiosk;
using WelneZa.Services;
using WelneZa.Resources;
using WelneZa.Util;
using WelneZa.Themes;

namespace WelneZa.ViewModels
{
    public class MenuBarViewModel : ViewModelBase
    {
        /// <summary>
        /// These stores are shared with the rest of the app. The derived properties below read them
        /// live, and the change handlers at the end of the class tell the view when to read again.
        /// </summary>
        private readonly KioskStore _kioskStore;
        private readonly UserStore _userStore;
        private readonly SettingsStore _settingsStore;
        private readonly ModalNavigationStore _modalNavigationStore;

        // Login and logout
        public string LogoutText => LocalizedStrings.Instance["MenuItemLogout"] + " " + _userStore.CurrentUser?.UserName;
        /// <summary>
        /// OnCurrentUserChanged refreshes both login properties together. With no current user, the
        /// ?. in LogoutText yields null, which string concatenation treats as empty, so the text is
        /// just the localized word and a space.
        /// </summary>
        public bool UserIsLoggedIn => _userStore.UserIsLoggedIn;

#nullable disable
        // Paper and Issue management
        public string MenuItemRemoveIssue
        {
            get
            {
                // With no issue, the fixed Null text is used. Otherwise the localized format must
                // use {0} for the paper name and {1} for the short date.
                if (_kioskStore.CurrentIssue == null)
                    return LocalizedStrings.Instance["MenuItemRemoveIssueNull"];
                else
                    return string.Format(LocalizedStrings.Instance["MenuItemRemoveIssue"],
                        _kioskStore.CurrentIssue.PaperName, _kioskStore.CurrentIssue.DateStringShort);
            }
        }
#nullable enable

#nullable disable
        public string MenuItemAddFavoritePaper
        {
            get
            {
                // With a paper selected, the CurrentPaper object itself fills {0}, so its string
                // form appears in the label. OnKioskCurrentPaperChanged refreshes it.
                if (_kioskStore.CurrentPaper == null)
                    return LocalizedStrings.Instance["MenuItemAddToFavoritesNull"];
                else
                    return string.Format(LocalizedStrings.Instance["MenuItemAddToFavorites"],
                        _kioskStore.CurrentPaper);
            }
        }
#nullable enable

#nullable disable
        public string MenuItemRemoveFavoritePaper
        {
            get
            {
                // Same pattern for the selected favourite paper, refreshed by
                // OnKioskCurrentFavoritePaperChanged.
                if (_kioskStore.CurrentFavoritePaper == null)
                    return LocalizedStrings.Instance["MenuItemRemoveFavoritePaperNull"];
                else
                    return string.Format(LocalizedStrings.Instance["MenuItemRemoveFavoritePaper"],
                        _kioskStore.CurrentFavoritePaper);
            }
        }
#nullable enable
        /// <summary>
        /// False when no paper is selected; the null check guards the IsFavorite read.
        /// </summary>
        public bool CurrentPaperIsFavorite
            => _kioskStore.CurrentPaper != null && _kioskStore.CurrentPaper.IsFavorite;

        // View settings
        public bool IsViewSplitVertically
        {
            get => _settingsStore.SplitVertically;
            // The two split properties are complements over one stored flag. Neither setter raises
            // a notification, so the view sees new values only when OnSplitScreenChanged runs.
            set => _settingsStore.SplitVertically = value;
        }

        public bool IsViewSplitHorizontally
        {
            get => !_settingsStore.SplitVertically;
            set => _settingsStore.SplitVertically = !value;
        }

        // Theme settings
        public bool IsSelectedThemeLight
        {
            // Each theme flag compares against the one stored theme, so at most one flag is true
            // at a time. Setting a flag to false does nothing, and setting it true runs
            // SetThemeCommand with that theme. The check marks update only when
            // SelectedThemeChanged reaches OnSelectedThemeChanged.
            get => SelectedTheme == Theme.Light;
            set { if (value) SetThemeCommand.Execute(Theme.Light); }
        }

        public bool IsSelectedThemeDark
        {
            get => SelectedTheme == Theme.Dark;
            set { if (value) SetThemeCommand.Execute(Theme.Dark); }
        }

        public bool IsSelectedThemeSystem
        {
            get => SelectedTheme == Theme.System;
            set { if (value) SetThemeCommand.Execute(Theme.System); }
        }

        public bool IsSelectedThemeHighContrast
        {
            get => SelectedTheme == Theme.HighContrast;
            set { if (value) SetThemeCommand.Execute(Theme.HighContrast); }
        }

        /// <summary>
        /// SelectedTheme is cast straight to Theme with no range check. A stored number outside the
        /// four listed values therefore makes all four flags false.
        /// </summary>
        private Theme SelectedTheme => (Theme)_settingsStore.SelectedTheme;

        // Modals
        public bool ModalIsOpen => _modalNavigationStore.IsOpen;

        // Spoken announcements
        public bool IsInternalNarratorEnabled => _settingsStore.EnableInternalNarrator;
        /// <summary>
        /// Both narrator flags read the settings store live, and each is refreshed by its own
        /// change handler.
        /// </summary>
        public bool IsWindowsNarratorEnabled => _settingsStore.EnableWindowsNarrator;

        // File Ribbon (commands)
        public ICommand GetIssueCommand { get; }
        public ICommand GetPapersCommand { get; }

        // Speak Ribbon (commands)
        public ICommand PausePlayArticleCommand { get; }
        public ICommand ResetArticleCommand { get; }
        public ICommand CopyArticleCommand { get; }
        public ICommand NextArticleCommand { get; }
        public ICommand PreviousArticleCommand { get; }
        public ICommand NextSectionCommand { get; }
        public ICommand PreviousSectionCommand { get; }
        public ICommand VoiceSpeedUpCommand { get; }
        public ICommand VoiceSpeedDownCommand { get; }
        public ICommand ConvertArticleCommand { get; }
        public ICommand ConvertPaperCommand { get; }
        public ICommand ShutDownCommand { get; }


        // Paper Ribbon (commands)
        public ICommand RemoveFromSavedPapersCommand { get; }
        public ICommand RemoveAllSavedPapersCommand { get; }
        public ICommand AddFavoritePaperCommand { get; }
        public ICommand RemoveFavoritePaperCommand { get; }
        public ICommand ClearFavoritePapersCommand { get; }

        // View Ribbon (commands)
        public ICommand FontSizeUpCommand { get; }
        public ICommand FontSizeDownCommand { get; }
        public ICommand SetThemeCommand { get; }

        // Settings Ribbon (commands)
        public ICommand FocusOnElementCommand { get; }
        public ICommand LoginCommand { get; }
        public ICommand LogoutCommand { get; }
        public ICommand OpenVoiceSettingsCommand { get; }
        public ICommand OpenReadSettingsCommand { get; }

        public ICommand OpenAudioFolderDialogCommand { get; }
        public ICommand StartOrStopInternalNarratorCommand { get; }
        public ICommand StartOrStopWindowsNarratorCommand { get; }
        public ICommand DisposeWindowsNarratorCommand { get; }
        public ICommand NarratorCoordinatorCommand { get; }

        // Info Ribbon (commands)
        public ICommand AnnounceNarratorShortcutCommand { get; }
        public ICommand OpenUserManualCommand { get; }
        public ICommand OpenShortcutsCommand { get; }
        public ICommand OpenAboutCommand { get; }

        /// <summary>
        /// Each INavigationService argument opens one specific modal, so arguments must match their
        /// parameter names. Swapping two of them still compiles but opens the wrong view. The two
        /// IDisplayForegroundService arguments work the same way for article and paper conversion.
        /// </summary>
        public MenuBarViewModel(KioskBrowserViewModel kioskBrowserViewModel, ArticleBrowserViewModel articleBrowserViewModel, KioskStore kioskStore, UserStore userStore, SettingsStore settingsStore, 
            ModalNavigationStore modalNavigationStore, IApiService apiService, IAnnouncementService announcementService, INavigationService loginNavigationService, 
            INavigationService voiceSettingsNavigationService, INavigationService readSettingsNavigationService, INavigationService shortcutsNavigationService, INavigationService infoNavigationService, IDisplayForegroundService articleAudioService, IDisplayForegroundService paperAudioService, ThemeService themeService)
        {
            _kioskStore = kioskStore;
            _userStore = userStore;
            _settingsStore = settingsStore;
            _modalNavigationStore = modalNavigationStore;
            // Every command receives the same kiosk and article browser view model instances, so
            // each one acts on whatever those view models currently show.
            GetIssueCommand = new GetIssueCommand(kioskBrowserViewModel, kioskStore, settingsStore, apiService);
            GetPapersCommand = new GetPapersCommand(kioskBrowserViewModel, kioskStore, userStore, apiService);
            PausePlayArticleCommand = new SpeakArticleCommand(articleBrowserViewModel, settingsStore);
            ResetArticleCommand = new ResetArticleCommand(articleBrowserViewModel);
            CopyArticleCommand = new CopyArticleCommand(articleBrowserViewModel);
            PreviousSectionCommand = new PreviousSectionCommand(articleBrowserViewModel);
            PreviousArticleCommand = new PreviousArticleCommand(articleBrowserViewModel);
            NextArticleCommand = new NextArticleCommand(articleBrowserViewModel, settingsStore);
            NextSectionCommand = new NextSectionCommand(articleBrowserViewModel);
            VoiceSpeedUpCommand = new VoiceSpeedUpCommand(articleBrowserViewModel, settingsStore);
            VoiceSpeedDownCommand = new VoiceSpeedDownCommand(articleBrowserViewModel, settingsStore);
            // Article and paper conversion use one command class; they differ only in the
            // foreground service passed in.
            ConvertArticleCommand = new ConvertToAudioCommand(articleBrowserViewModel, settingsStore, articleAudioService);
            ConvertPaperCommand = new ConvertToAudioCommand(articleBrowserViewModel, settingsStore, paperAudioService);
            ShutDownCommand = new ShutDownCommand();
            RemoveFromSavedPapersCommand = new DeleteIssueCommand(kioskBrowserViewModel, kioskStore, settingsStore);
            RemoveAllSavedPapersCommand = new DeleteAllIssuesCommand(kioskBrowserViewModel, kioskStore, settingsStore);
            AddFavoritePaperCommand = new AddFavoritePaperCommand(kioskBrowserViewModel, kioskStore, settingsStore);
            RemoveFavoritePaperCommand = new DeleteFavoritePaperCommand(kioskBrowserViewModel, kioskStore, settingsStore);
            ClearFavoritePapersCommand = new DeleteAllFavoritePapersCommand(kioskBrowserViewModel, kioskStore);
            FontSizeUpCommand = new FontSizeUpCommand(articleBrowserViewModel, settingsStore);
            FontSizeDownCommand = new FontSizeDownCommand(articleBrowserViewModel, settingsStore);
            SetThemeCommand = new SetThemeCommand(themeService);
            FocusOnElementCommand = new FocusOnElementCommand(kioskBrowserViewModel, articleBrowserViewModel);
            // Login, both settings dialogs, shortcuts and about are all NavigateCommand; they
            // differ only by navigation service.
            LoginCommand = new NavigateCommand(loginNavigationService);
            LogoutCommand = new LogoutCommand(apiService, announcementService, userStore, kioskStore, kioskBrowserViewModel);
            OpenVoiceSettingsCommand = new NavigateCommand(voiceSettingsNavigationService);
            OpenReadSettingsCommand = new NavigateCommand(readSettingsNavigationService);
            OpenAudioFolderDialogCommand = new SetAudioOutputFolderCommand(settingsStore);
            // Both narrator toggles and the coordinator receive this view model as well as the
            // settings store.
            StartOrStopInternalNarratorCommand = new StartOrStopInternalNarratorCommand(this, settingsStore);
            StartOrStopWindowsNarratorCommand = new StartOrStopWindowsNarratorCommand(this, settingsStore);
            // This command is run only from Dispose, and only when the flag there allows it.
            DisposeWindowsNarratorCommand = new DisposeWindowsNarratorCommand();
            NarratorCoordinatorCommand = new NarratorCoordinatorCommand(this, settingsStore);
            AnnounceNarratorShortcutCommand = new AnnounceNarratorShortcutCommand(settingsStore);
            OpenUserManualCommand = new OpenUserManualCommand();
            OpenShortcutsCommand = new NavigateCommand(shortcutsNavigationService);
            OpenAboutCommand = new NavigateCommand(infoNavigationService);

            // Subscriptions are made after every command exists. Each one needs a matching removal
            // in Dispose; otherwise the stores keep a reference to this view model and keep
            // calling its handlers after disposal.
            _kioskStore.CurrentIssueChanged += OnKioskCurrentIssueChanged;
            _kioskStore.CurrentPaperChanged += OnKioskCurrentPaperChanged;
            _kioskStore.CurrentFavoritePaperChanged += OnKioskCurrentFavoritePaperChanged;
            _userStore.CurrentUserChanged += OnCurrentUserChanged;
            _modalNavigationStore.CurrentViewModelChanged += OnCurrentModalViewModelChanged;
            _settingsStore.SplitScreenChanged += OnSplitScreenChanged;
            _settingsStore.SelectedThemeChanged += OnSelectedThemeChanged;
            _settingsStore.EnableInternalNarratorChanged += OnEnableInternalNarratorChanged;
            _settingsStore.EnableWindowsNarratorChanged += OnEnableWindowsNarratorChanged;

            // At construction, the start-or-stop command runs once, but only when the Windows
            // narrator setting is on.
            if (_settingsStore.EnableWindowsNarrator)
                StartOrStopWindowsNarratorCommand.Execute(null);

            // Runs only while the store reports that the narrator shortcut has not been announced.
            if (!_settingsStore.IsNarratorShortcutAnnounced)
                AnnounceNarratorShortcutCommand.Execute(null);
        }

        public override void Dispose()
        {
            _kioskStore.CurrentIssueChanged -= OnKioskCurrentIssueChanged;
            _kioskStore.CurrentPaperChanged -= OnKioskCurrentPaperChanged;
            _kioskStore.CurrentFavoritePaperChanged -= OnKioskCurrentFavoritePaperChanged;
            _userStore.CurrentUserChanged -= OnCurrentUserChanged;
            _modalNavigationStore.CurrentViewModelChanged -= OnCurrentModalViewModelChanged;
            _settingsStore.SplitScreenChanged -= OnSplitScreenChanged;
            _settingsStore.SelectedThemeChanged -= OnSelectedThemeChanged;
            _settingsStore.EnableInternalNarratorChanged -= OnEnableInternalNarratorChanged;
            _settingsStore.EnableWindowsNarratorChanged -= OnEnableWindowsNarratorChanged;

            // The cast always succeeds because the constructor assigns this property that class.
            // The narrator is disposed only when NarratorStartedByWelneZa is set; otherwise it is
            // left alone.
            if (((StartOrStopWindowsNarratorCommand)StartOrStopWindowsNarratorCommand).NarratorStartedByWelneZa)
                DisposeWindowsNarratorCommand.Execute(null);

            // The base Dispose runs last, after the subscriptions are removed.
            base.Dispose();
        }

        /// <summary>
        /// Each handler only re-raises the names of properties computed from the changed store, and
        /// the view then re-reads their getters. OnPropertyChanged invokes on the UI dispatcher, so
        /// these handlers can run on whatever thread the store uses.
        /// </summary>
        private void OnKioskCurrentIssueChanged() { OnPropertyChanged(nameof(MenuItemRemoveIssue)); }
        /// <summary>
        /// The current paper feeds two properties, the favourite check and the add-favourite label.
        /// </summary>
        private void OnKioskCurrentPaperChanged() {
            OnPropertyChanged(nameof(CurrentPaperIsFavorite));
            OnPropertyChanged(nameof(MenuItemAddFavoritePaper));
        }
        private void OnKioskCurrentFavoritePaperChanged() { OnPropertyChanged(nameof(MenuItemRemoveFavoritePaper)); }
        /// <summary>
        /// A user change affects both login visibility and the logout label.
        /// </summary>
        private void OnCurrentUserChanged() {
            OnPropertyChanged(nameof(UserIsLoggedIn));
            OnPropertyChanged(nameof(LogoutText));
        }
        private void OnCurrentModalViewModelChanged() { OnPropertyChanged(nameof(ModalIsOpen)); }
        private void OnSplitScreenChanged() {
            OnPropertyChanged(nameof(IsViewSplitHorizontally));
            OnPropertyChanged(nameof(IsViewSplitVertically));
        }
        /// <summary>
        /// All four theme flags are raised, since the old and the new choice each flip.
        /// </summary>
        private void OnSelectedThemeChanged()
        {
            OnPropertyChanged(nameof(IsSelectedThemeLight));
            OnPropertyChanged(nameof(IsSelectedThemeDark));
            OnPropertyChanged(nameof(IsSelectedThemeHighContrast));
            OnPropertyChanged(nameof(IsSelectedThemeSystem));
        }
        private void OnEnableInternalNarratorChanged() { OnPropertyChanged(nameof(IsInternalNarratorEnabled)); }
        private void OnEnableWindowsNarratorChanged() { OnPropertyChanged(nameof(IsWindowsNarratorEnabled)); }
    }
}
