using System.ComponentModel;
using System.Windows;
using WelneZa.Resources;
using WelneZa.Stores;
using WelneZa.Util;
using WelneZa.ViewModels;

namespace WelneZa.Commands;

/// <summary>
/// Clears every saved issue after a Yes/No confirmation. It is disabled while the saved list is
/// empty.
/// </summary>
public class DeleteAllIssuesCommand : CommandBase
{
    private readonly KioskStore _kioskStore;
    private readonly KioskBrowserViewModel _kioskBrowserViewModel;

    public DeleteAllIssuesCommand(KioskBrowserViewModel kioskBrowserViewModel, KioskStore kioskStore)
    {
        _kioskBrowserViewModel = kioskBrowserViewModel;
        _kioskStore = kioskStore;

        _kioskBrowserViewModel.PropertyChanged += OnHomePropertyChanged;
    }

    public override bool CanExecute(object parameter)
    {
        return !_kioskBrowserViewModel.IssuesIsEmpty && base.CanExecute(parameter);
    }

    public override void Execute(object parameter)
    {
        if (MessageBox.Show(LocalizedStrings.Instance["ConfirmClearAllLoadedPapers"],
            LocalizedStrings.Instance["MessageBoxTitleConfirm"],
            MessageBoxButton.YesNo) == MessageBoxResult.Yes)
        {
            // The store and the view model each hold their own list of issues, so both must be
            // cleared or the UI and the store drift apart.
            _kioskStore.DeleteAllIssues();
            _kioskBrowserViewModel.DeleteAllIssues();

            // The result is spoken because the kiosk is used by ear as well as by sight.
            SpeechAnnouncer.Instance.AnnounceText(LocalizedStrings.Instance["MessageDeletedAllIssues"]);
        }
    }

    private void OnHomePropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        // Refreshes the enabled state when the list becomes empty or non-empty.
        if (e.PropertyName == nameof(KioskBrowserViewModel.IssuesIsEmpty))
        {
            OnCanExecuteChanged();
        }
    }
}
