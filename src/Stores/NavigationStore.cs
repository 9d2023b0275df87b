/*
 * Holds the main view model. Assigning a new one disposes the old one first and then raises
 * CurrentViewModelChanged, so subscribers read the replacement, which may be null.
 */
using WelneZa.ViewModels;
using System;

namespace WelneZa.Stores
{
    public class NavigationStore
    {
        public event Action CurrentViewModelChanged;

        private ViewModelBase _currentViewModel;
        public ViewModelBase CurrentViewModel
        {
            get
            {
                return _currentViewModel;
            }
            set
            {
                _currentViewModel?.Dispose();
                _currentViewModel = value;
                OnCurrentViewModelChanged();
            }
        }

        private void OnCurrentViewModelChanged()
        {
            CurrentViewModelChanged?.Invoke();
        }
    }
}
