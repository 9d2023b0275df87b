using WelneZa.Commands;
using WelneZa.Services.Navigation;
using WelneZa.Stores;
using System.Windows.Input;

namespace WelneZa.ViewModels {
    /// <summary>
    /// Shell view model: it exposes the current page and modal from the navigation stores and
    /// relays their change events as property changes.
    /// </summary>
    public class MainViewModel : ViewModelBase {

        private readonly NavigationStore _navigationStore;
        private readonly ModalNavigationStore _modalNavigationStore;

        public ViewModelBase CurrentViewModel => _navigationStore.CurrentViewModel;

        public ViewModelBase CurrentModalViewModel => _modalNavigationStore.CurrentViewModel;

        /// <summary>
        /// Raised together with CurrentModalViewModel whenever the modal store changes, so overlay
        /// visibility and content stay in step.
        /// </summary>
        public bool ModalIsOpen => _modalNavigationStore.IsOpen;

        public MenuBarViewModel MenuBarViewModel { get; }

        public ICommand CloseModalCommand { get; }

        public MainViewModel(MenuBarViewModel menuBarViewModel, NavigationStore navigationStore, ModalNavigationStore modalNavigationStore) {

            MenuBarViewModel = menuBarViewModel;

            _navigationStore = navigationStore;
            _modalNavigationStore = modalNavigationStore;

            _navigationStore.CurrentViewModelChanged += OnCurrentViewModelChanged;
            _modalNavigationStore.CurrentViewModelChanged += OnCurrentModalViewModelChanged;

            // Closing a modal goes through a navigation service rather than the store directly, so
            // it behaves like any other navigation command.
            CloseModalCommand = new NavigateCommand(new CloseModalNavigationService(modalNavigationStore));
        }

        #region Event handler

        private void OnCurrentViewModelChanged() {
            OnPropertyChanged(nameof(CurrentViewModel));
        }

        private void OnCurrentModalViewModelChanged() {
            OnPropertyChanged(nameof(CurrentModalViewModel));
            OnPropertyChanged(nameof(ModalIsOpen));
        }

        #endregion Event handler
    }
}
