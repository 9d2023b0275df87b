using System.ComponentModel;
using System.Windows;
using WelneZa.Models;
using WelneZa.Resources;
using WelneZa.Stores;
using WelneZa.Util;
using WelneZa.ViewModels;

namespace WelneZa.Commands;

/// <summary>
/// Deletes one saved issue after an OK/Cancel confirmation.
/// </summary>
public class DeleteIssueCommand : CommandBase
{
    private readonly KioskStore _kioskStore;
    private readonly KioskBrowserViewModel _kioskBrowserViewModel;

    public DeleteIssueCommand(KioskBrowserViewModel kioskBrowserViewModel, KioskStore kioskStore)
    {
        _kioskBrowserViewModel = kioskBrowserViewModel;
        _kioskStore = kioskStore;

        _kioskBrowserViewModel.PropertyChanged += OnHomePropertyChanged;
    }

    public override bool CanExecute(object parameter)
    {
        // CanExecute checks SelectedIssue, but Execute acts on the parameter, falling back to the
        // store's CurrentIssue.
        return _kioskBrowserViewModel.SelectedIssue != null && base.CanExecute(parameter);
    }

    public override void Execute(object parameter)
    {
        Issue issue = (Issue)parameter;

        // A null parameter means the command was invoked without a binding value, so the current
        // issue is used instead.
        if (issue == null)
        {
            issue = _kioskStore.CurrentIssue;
        }

        // The issue is formatted into the message through its ToString.
        if (MessageBox.Show(string.Format(LocalizedStrings.Instance["ConfirmDeleteSelectedLoadedPaper"], issue),
            LocalizedStrings.Instance["MessageBoxTitleConfirm"],
            MessageBoxButton.OKCancel) == MessageBoxResult.OK)
        {
            // The issue is removed from the store first and then from the view model's list,
            // keeping the two in step.
            _kioskStore.DeleteIssue(issue);
            _kioskBrowserViewModel.DeleteIssue(issue);

            SpeechAnnouncer.Instance.AnnounceText(string.Format(LocalizedStrings.Instance["MessageDeletedItem"], issue));
        }
    }

    private void OnHomePropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        if (e.PropertyName == nameof(KioskBrowserViewModel.SelectedIssue))
        {
            OnCanExecuteChanged();
        }
    }
}
