/*
 * Deletes one downloaded issue after an OK/Cancel confirmation, removing it from KioskStore and
 * from the kiosk view model. It then announces the deletion by speech when announcements are on.
 * The issue comes from the command parameter, or from KioskStore.CurrentIssue when no parameter is
 * passed. The command is enabled while the view model has a SelectedIssue, refreshed when that
 * property changes.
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
    public class DeleteIssueCommand : CommandBase
    {
        private readonly KioskBrowserViewModel _kioskBrowserViewModel;
        private readonly KioskStore _kioskStore;
        private readonly SettingsStore _settingsStore;

        public DeleteIssueCommand(KioskBrowserViewModel kioskBrowserViewModel, KioskStore kioskStore, SettingsStore settingsStore)
        {
            _kioskBrowserViewModel = kioskBrowserViewModel;
            _kioskStore = kioskStore;
            _settingsStore = settingsStore;

            _kioskBrowserViewModel.PropertyChanged += OnKioskBrowserPropertyChanged;
        }

        public override bool CanExecute(object parameter)
        {
            // Enablement looks only at SelectedIssue, not at the parameter that Execute uses.
            return _kioskBrowserViewModel.SelectedIssue != null && base.CanExecute(parameter);
        }

        public override void Execute(object parameter)
        {
            // A parameter that is not an Issue makes this cast throw; a null parameter falls
            // through to CurrentIssue.
            var issue = (Issue)parameter;

            if (issue == null)
            {
                issue = _kioskStore.CurrentIssue;
            }

            // The issue is put into the localized confirmation text through its string form. The
            // announcement below does the same.
            if (MessageBox.Show(string.Format(LocalizedStrings.Instance["ConfirmDeleteSelectedLoadedPaper"], issue), LocalizedStrings.Instance["MessageBoxTitleConfirm"], MessageBoxButton.OKCancel) == MessageBoxResult.OK)
            {
                // The store is updated first and then the view model's list, and only after OK.
                _kioskStore.DeleteIssue(issue);
                _kioskBrowserViewModel.DeleteIssue(issue);

                if (_settingsStore.SpeechAnnouncements)
                {
                    SpeechAnnouncer.Instance.AnnounceTextAccessible(new SpeechAnnouncement
                    {
                        Text = string.Format(LocalizedStrings.Instance["MessageDeletedItem"], issue),
                    });
                }
            }
        }

        private void OnKioskBrowserPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (string.Equals(e.PropertyName, nameof(KioskBrowserViewModel.SelectedIssue)))
            {
                OnCanExecuteChanged();
            }
        }
    }
}
