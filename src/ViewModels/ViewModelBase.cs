/*
 * Base for the view models: it raises PropertyChanged on the UI dispatcher and offers a virtual
 * Dispose that subclasses override to unsubscribe from stores.
 */
using System;
using System.ComponentModel;
using System.Windows;

namespace WelneZa.ViewModels
{
    public class ViewModelBase : INotifyPropertyChanged, IDisposable
    {
        public event PropertyChangedEventHandler? PropertyChanged;

        protected void OnPropertyChanged(string? propertyName)
        {
            // Invoke blocks the caller until the UI thread has run the handlers, and it requires
            // Application.Current to exist.
            Application.Current.Dispatcher.Invoke(() => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName)));
        }

        public virtual void Dispose()
        {}
    }
}
