/*
 * Sets the navigation store's current view model on each Navigate call; the factory runs every
 * time, so each navigation installs a fresh instance instead of reusing an earlier one.
 */
using WelneZa.Stores;
using WelneZa.ViewModels;
using System;

namespace WelneZa.Services.Navigation
{
    public class NavigationService<TViewModel> : INavigationService where TViewModel : WelneZa.ViewModels.ViewModelBase
    {
        private readonly NavigationStore _navigationStore;
        private readonly Func<TViewModel> _createViewModel;
        public NavigationService(NavigationStore navigationStore, Func<TViewModel> createViewModel)
        {
            _navigationStore = navigationStore;
            _createViewModel = createViewModel;
        }
        public void Navigate()
        {
            _navigationStore.CurrentViewModel = _createViewModel();
        }
    }
}
