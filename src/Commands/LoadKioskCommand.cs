/*
 * Restores the saved state by loading KioskStore and then UserStore. It then copies the stored
 * favourites and downloaded issues into the kiosk view model. IsLoading is set for the whole run
 * and cleared in finally.
 */
using WelneZa.Resources;
using WelneZa.Stores;
using WelneZa.ViewModels;
using System;
using System.Threading.Tasks;
using System.Windows;

namespace WelneZa.Commands
{
    public class LoadKioskCommand : AsyncComandBase
    {
        private readonly KioskBrowserViewModel _kioskBrowserViewModel;
        private readonly KioskStore _kioskStore;
        private readonly UserStore _userStore;

        public LoadKioskCommand(
            KioskBrowserViewModel kioskBrowserViewModel,
            KioskStore kioskStore,
            UserStore userStore)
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
                // The two loads are awaited one after the other. If either throws, the view model
                // is not updated and a single warning is shown.
                await _kioskStore.Load();
                await _userStore.Load();

                // Favourites and issues are read only after both loads have completed.
                _kioskBrowserViewModel.UpdateFavorites(_kioskStore.Favorites);
                _kioskBrowserViewModel.UpdateIssues(_kioskStore.Issues);
            }
            catch (Exception)
            {
                MessageBox.Show(LocalizedStrings.Instance["ExceptionCouldNotLoadKiosk"], LocalizedStrings.Instance["MessageBoxTitleWarning"]);
            }
            finally
            {
                _kioskBrowserViewModel.IsLoading = false;
            }
        }
    }
}
