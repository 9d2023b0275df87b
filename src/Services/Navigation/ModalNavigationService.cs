using WelneZa.Stores;
using WelneZa.ViewModels;
using System;

namespace WelneZa.Services.Navigation
{
    /// <summary>
    /// Opens a dialog: each Navigate puts a view model from the factory into the modal store, which
    /// disposes the dialog shown before.
    /// </summary>
    public class ModalNavigationService<TViewModel> : INavigationService where TViewModel : ViewModelBase
    {
        private readonly ModalNavigationStore _modalNavigationStore;
        private readonly Func<TViewModel> _createViewModel;
        public ModalNavigationService(ModalNavigationStore modalNavigationStore, Func<TViewModel> createViewModel)
        {
            _modalNavigationStore = modalNavigationStore;
            _createViewModel = createViewModel;
        }
        public void Navigate()
        {
            _modalNavigationStore.CurrentViewModel = _createViewModel();
        }
    }
}
