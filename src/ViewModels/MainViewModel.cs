/*
 * Root view model of the window. It exposes the current page and modal view models held by the
 * navigation stores and re-raises their change events so the window swaps content. It also
 * reflects the internal narrator setting. The menu bar is passed in and kept for binding, and the
 * close, key-down and voice selection commands are built in the constructor.
 */
using WelneZa.Commands;
using WelneZa.Commands.Speech;
using WelneZa.Services.Navigation;
using WelneZa.Stores;
using System.Windows.Input;

namespace WelneZa.ViewModels
{
    public class MainViewModel : ViewModelBase
    {
        private readonly SettingsStore _settingsStore;
        private readonly NavigationStore _navigationStore;
        private readonly ModalNavigationStore _modalNavigationStore;

        /// <summary>
        /// These read through to the stores and hold nothing themselves, so the handlers below must
        /// raise changes for them.
        /// </summary>
        public ViewModelBase CurrentViewModel => _navigationStore.CurrentViewModel;
        public ViewModelBase CurrentModalViewModel => _modalNavigationStore.CurrentViewModel;
        public bool ModalIsOpen => _modalNavigationStore.IsOpen;

        public MenuBarViewModel MenuBarViewModel { get; }

        public ICommand CloseModalCommand { get; }

        public ICommand WindowKeyDownCommand { get; }
        public ICommand SelectVoiceNameCommand { get; }

        public bool IsInternalNarratorEnabled { get => _settingsStore.EnableInternalNarrator; }

        public MainViewModel(MenuBarViewModel menuBarViewModel, SettingsStore settingsStore, NavigationStore navigationStore, ModalNavigationStore modalNavigationStore)
        {
            MenuBarViewModel = menuBarViewModel;
            _settingsStore = settingsStore;
            _navigationStore = navigationStore;
            _modalNavigationStore = modalNavigationStore;

            _navigationStore.CurrentViewModelChanged += OnCurrentViewModelChanged;
            _modalNavigationStore.CurrentViewModelChanged += OnCurrentModalViewModelChanged;
            _settingsStore.EnableInternalNarratorChanged += OnEnableInternalNarratorChanged;

            // Closing the modal goes through a navigation service built on the same modal store
            // that the properties above read.
            CloseModalCommand = new NavigateCommand(new CloseModalNavigationService(modalNavigationStore));
            WindowKeyDownCommand = new WindowKeyDownCommand(this);
            SelectVoiceNameCommand = new SelectVoiceNameCommand(settingsStore);
        }

        private void OnCurrentViewModelChanged()
        {
            OnPropertyChanged(nameof(CurrentViewModel));
        }

        private void OnCurrentModalViewModelChanged()
        {
            OnPropertyChanged(nameof(CurrentModalViewModel));
            // A modal change can open or close the modal, so ModalIsOpen is raised together with
            // the view model.
            OnPropertyChanged(nameof(ModalIsOpen));
        }

        private void OnEnableInternalNarratorChanged()
        {
            // The narrator flag is read from settings on each access, so a settings change must be
            // re-raised here.
            OnPropertyChanged(nameof(IsInternalNarratorEnabled));
        }
    }
}
