/*
 * Starts the program: builds the stores, the services and the main view models once each, applies
 * the stored theme and shows the main window with the layout holding the home view. On exit the
 * current view model is disposed, which stops a Narrator the program started.
 */
using System.Configuration;
using System.Windows;
using WelneZa.Models;
using WelneZa.Services;
using WelneZa.Services.Display;
using WelneZa.Services.Firebase;
using WelneZa.Services.Navigation;
using WelneZa.Stores;
using WelneZa.Themes;
using WelneZa.Util;
using WelneZa.ViewModels;

namespace WelneZa
{
    public partial class App : Application
    {
        /// <summary>
        /// Kept as a field because OnExit disposes its current view model; it stays null if startup
        /// fails before the store is built, which is why OnExit uses null checks.
        /// </summary>
        private NavigationStore _navigationStore;

        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);

            // KioskStore and UserStore share this one Kiosk, so both see the same data.
            var kiosk = new Kiosk(new DataAccess());
            _navigationStore = new NavigationStore();
            var modalNavigationStore = new ModalNavigationStore();
            var kioskStore = new KioskStore(kiosk);
            var userStore = new UserStore(kiosk);
            var settingsStore = new SettingsStore();
            // A single ApiService serves the whole program, so the session cookie from a login in
            // the dialog below also serves the menu bar's later calls. The base address setting
            // must be present, since a Uri can't be built from null.
            IApiService apiService = new ApiService(ConfigurationManager.AppSettings["ApiBaseAddress"]);
            IAnnouncementService announcementService = new FirebaseAnnouncementService(userStore,
                ConfigurationManager.AppSettings["FirebaseProjectId"],
                ConfigurationManager.AppSettings["FirebaseWebApiKey"],
                ConfigurationManager.AppSettings["FirebaseBaseAddress"]);
            var themeService = new ThemeService(settingsStore);
            themeService.ApplyTheme((Theme)settingsStore.SelectedTheme);

            // Every dialog below shares this one close service.
            var closeModal = new CloseModalNavigationService(modalNavigationStore);
            // Each factory runs on every Navigate, so every opening gets a fresh view model, and
            // the modal store disposes the one shown before.
            var login = new ModalNavigationService<LoginViewModel>(modalNavigationStore, () => new LoginViewModel(userStore, apiService, closeModal));
            var voiceSettings = new ModalNavigationService<VoiceSettingsViewModel>(modalNavigationStore, () => VoiceSettingsViewModel.LoadViewModel(settingsStore, closeModal));
            var readSettings = new ModalNavigationService<ReadSettingsViewModel>(modalNavigationStore, () => ReadSettingsViewModel.LoadViewModel(settingsStore, closeModal));
            var shortcuts = new ModalNavigationService<ShortcutsViewModel>(modalNavigationStore, () => new ShortcutsViewModel(closeModal));
            var info = new ModalNavigationService<InfoViewModel>(modalNavigationStore, () => InfoViewModel.LoadViewModel(closeModal));
            // Both audio services read the current article or issue from kioskStore only when they
            // run, not when they are built, so they export whatever is open at that moment.
            var articleAudio = new ModalDisplayForegroundService<ArticleAudioService>(modalNavigationStore,
                () => new ProgressDialogViewModel(), () => new ArticleAudioService(kioskStore, settingsStore));
            var paperAudio = new ModalDisplayForegroundService<PaperAudioService>(modalNavigationStore,
                () => new ProgressDialogViewModel(), () => new PaperAudioService(kioskStore, settingsStore));

            // The two browsers are built once and shared: the menu bar and the home view inside
            // the layout drive the same instances.
            var kioskBrowserViewModel = new KioskBrowserViewModel(kioskStore, userStore, settingsStore, modalNavigationStore, apiService, announcementService);
            var articleBrowserViewModel = new ArticleBrowserViewModel(kioskStore, settingsStore, modalNavigationStore, themeService, shortcuts, info, voiceSettings);
            var menuBarViewModel = new MenuBarViewModel(kioskBrowserViewModel, articleBrowserViewModel, kioskStore, userStore, settingsStore, modalNavigationStore,
                apiService, announcementService, login, voiceSettings, readSettings, shortcuts, info, articleAudio, paperAudio, themeService);
            // The layout is put in the store before MainViewModel is built, so the window opens on
            // it.
            _navigationStore.CurrentViewModel = new LayoutViewModel(menuBarViewModel, HomeViewModel.LoadViewModel(kioskBrowserViewModel, articleBrowserViewModel));

            MainWindow = new MainWindow { DataContext = new MainViewModel(menuBarViewModel, settingsStore, _navigationStore, modalNavigationStore) };
            MainWindow.Show();
            // Played after Show; a missing file or a host without sound plays nothing and throws
            // nothing.
            SoundEffectPlayer.Instance.PlaySound(Sound.Start);
        }

        protected override void OnExit(ExitEventArgs e)
        {
            _navigationStore?.CurrentViewModel?.Dispose();
            base.OnExit(e);
        }
    }
}
