/*
 * Logs in to the API and loads the paper list into KioskStore and the kiosk view model, including
 * the issue dates shown for favourites. A signed-in user logs in with the stored credentials;
 * anyone else logs in as guest with an empty password. IsLoading stays set for the whole run and
 * is cleared in finally. On success, focus moves to the paper combo box and KioskStore is told the
 * papers were loaded.
 */
using WelneZa.Models;
using WelneZa.Resources;
using WelneZa.Services;
using WelneZa.Stores;
using WelneZa.ViewModels;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using System.Windows;

namespace WelneZa.Commands
{
    public class GetPapersCommand : AsyncComandBase
    {
        private readonly KioskBrowserViewModel _kioskBrowserViewModel;
        private readonly KioskStore _kioskStore;
        private readonly UserStore _userStore;
        private readonly IApiService _apiService;

        public GetPapersCommand(KioskBrowserViewModel kioskBrowserViewModel, KioskStore kioskStore, UserStore userStore, IApiService apiService)
        {
            _kioskBrowserViewModel = kioskBrowserViewModel;
            _kioskStore = kioskStore;
            _userStore = userStore;
            _apiService = apiService;
        }

        public override async Task ExecuteAsync(object parameter)
        {
            _kioskBrowserViewModel.IsLoading = true;

            try
            {
                bool loggedIn;

                if (_userStore.UserIsLoggedIn)
                {
                    loggedIn = await _apiService.Login(_userStore.CurrentUser.UserName, _userStore.CurrentUser.Password);
                }
                else
                {
                    loggedIn = await _apiService.Login("guest", "");
                }

                // A refused login (false) skips the update and shows no message, so any papers
                // loaded before stay in place.
                if (loggedIn)
                {
                    IEnumerable<Paper> paperList = await _apiService.GetPaperList();

                    // The same list feeds the store, the paper list and the favourites' issue
                    // dates, so all three match after a refresh.
                    _kioskStore.UpdatePapers(paperList);
                    _kioskBrowserViewModel.UpdatePapers(paperList);
                    _kioskBrowserViewModel.UpdateFavoritesIssueDates(paperList);

                    _kioskBrowserViewModel.ComboBoxPaperIsFocused = true;
                    _kioskStore.InvokeGetPapersExecuted();
                }
            }
            catch (HttpRequestException)
            {
                // HttpRequestException gets its own network message; every other failure gets the
                // general kiosk message below.
                MessageBox.Show(LocalizedStrings.Instance["ExceptionHttpGetPapers"], LocalizedStrings.Instance["MessageBoxTitleWarning"]);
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
