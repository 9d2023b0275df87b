/*
 * Holds the view model shown in a modal overlay. Assigning a new one disposes the previous one and
 * then raises CurrentViewModelChanged. IsOpen reports whether any modal is currently shown.
 */
using WelneZa.ViewModels;
using System;

namespace WelneZa.Stores
{
    public class ModalNavigationStore
    {
        private ViewModelBase _currentViewModel;

        // Standard element set/get handling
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

        public bool IsOpen
        {
            get
            {
                return CurrentViewModel != null;
            }
        }


        public event Action CurrentViewModelChanged;

        private void OnCurrentViewModelChanged()
        {
            CurrentViewModelChanged?.Invoke();
        }

        public void Close()
        {
            // Closing goes through the setter, so the shown modal is disposed and subscribers are
            // notified.
            CurrentViewModel = null;
        }
    }
}
