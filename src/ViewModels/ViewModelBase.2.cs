using System;
using System.ComponentModel;
using System.Windows;

namespace WelneZa.ViewModels
{
    public class ViewModelBase : INotifyPropertyChanged, IDisposable
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propertyName)
        {
            // Invoke is synchronous, so the caller waits until every handler has run on the UI
            // thread.
            Application.Current.Dispatcher.Invoke(() => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName)));
        }

        public virtual void Dispose() { }
    }

}
