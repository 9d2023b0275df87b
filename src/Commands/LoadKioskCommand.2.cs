using System;
using System.Threading.Tasks;
using System.Windows;
using WelneZa.Resources;
using WelneZa.Stores;
using WelneZa.ViewModels;

namespace WelneZa.Commands;

/// <summary>
/// Reads the persisted kiosk and user data into the view model at startup.
/// </summary>
public class LoadKioskCommand : AsyncComandBase
{
    private readonly KioskStore _kioskStore;
    private readonly UserStore _userStore;
    private readonly KioskBrowserViewModel _kioskBrowserViewModel;

    public LoadKioskCommand(KioskBrowserViewModel kioskBrowserViewModel, KioskStore kioskStore, UserStore userStore)
    {
        _kioskBrowserViewModel = kioskBrowserViewModel;
        _kioskStore = kioskStore;
        _userStore = userStore;
    }

    public override async Task ExecuteAsync(object parameter)
    {
        _kioskBrowserViewModel.IsLoading = true;

        try
        {
            // The kiosk store is loaded before the user store, and both finish before the view
            // lists are filled from the store.
            await _kioskStore.Load();
            await _userStore.Load();

            _kioskBrowserViewModel.UpdateFavorites(_kioskStore.Favorites);
            _kioskBrowserViewModel.UpdateIssues(_kioskStore.Issues);
        }
        catch (Exception)
        {
            MessageBox.Show(LocalizedStrings.Instance["ExceptionCouldNotLoadKiosk"],
                LocalizedStrings.Instance["MessageBoxTitleWarning"]);
        }
        finally
        {
            _kioskBrowserViewModel.IsLoading = false;
        }
    }
}
