/*
 * After a Yes/No confirmation, removes every downloaded issue from KioskStore and from the kiosk
 * view model's list. It then speaks a confirmation if announcements are on. The command is enabled
 * while the view model reports issues, and this is refreshed whenever IssuesIsEmpty changes.
 */
using WelneZa.Models;
using WelneZa.Resources;
using WelneZa.Stores;
using WelneZa.Util;
using WelneZa.ViewModels;
using System.ComponentModel;
using System.Windows;

namespace WelneZa.Commands
{
    public class DeleteAllIssuesCommand : CommandBase
    {
        private readonly KioskBrowserViewModel _kioskBrowserViewModel;
        private readonly KioskStore _kioskStore;
        private readonly SettingsStore _settingsStore;

        public DeleteAllIssuesCommand(KioskBrowserViewModel kioskBrowserViewModel, KioskStore kioskStore, SettingsStore settingsStore)
        {
            _kioskBrowserViewModel = kioskBrowserViewModel;
            _kioskStore = kioskStore;
            _settingsStore = settingsStore;

            _kioskBrowserViewModel.PropertyChanged += OnKioskBrowserPropertyChanged;
        }

        public override bool CanExecute(object parameter)
        {
            return !_kioskBrowserViewModel.IssuesIsEmpty && base.CanExecute(parameter);
        }

        public override void Execute(object parameter)
        {
            if (MessageBox.Show(LocalizedStrings.Instance["ConfirmClearAllLoadedPapers"], LocalizedStrings.Instance["MessageBoxTitleConfirm"], MessageBoxButton.YesNo) == MessageBoxResult.Yes)
            {
                // The store is cleared first and then the view model's list, so both are empty
                // before the announcement. Answering No leaves both as they were.
                _kioskStore.DeleteAllIssues();
                _kioskBrowserViewModel.DeleteAllIssues();

                // With announcements off, the emptied list is the only sign that the deletion
                // happened.
                if (_settingsStore.SpeechAnnouncements)
                {
                    SpeechAnnouncer.Instance.AnnounceTextAccessible(new SpeechAnnouncement
                    {
                        Text = LocalizedStrings.Instance["MessageDeletedAllIssues"],
                    });
                }
            }
        }

        private void OnKioskBrowserPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (string.Equals(e.PropertyName, nameof(KioskBrowserViewModel.IssuesIsEmpty)))
            {
                OnCanExecuteChanged();
            }
        }
    }
}
