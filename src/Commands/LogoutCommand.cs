/*
 * Logs the user out through the API, clears the signed-in user, and clears the favourite papers in
 * both the kiosk store and the kiosk view model. It then signs out of the announcement service.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;
using System.Windows;
using WelneZa.Resources;
using WelneZa.Services;
using WelneZa.Services.Firebase;
using WelneZa.Stores;
using WelneZa.ViewModels;

namespace WelneZa.Commands
{
    public class LogoutCommand : AsyncComandBase
    {
        private readonly IApiService _apiService;
        private readonly IAnnouncementService _announcementService;
        private readonly UserStore _userStore;
        private readonly KioskStore _kioskStore;
        private readonly KioskBrowserViewModel _kioskBrowserViewModel;

        public LogoutCommand(
            IApiService apiService,
            IAnnouncementService announcementService,
            UserStore userStore,
            KioskStore kioskStore,
            KioskBrowserViewModel kioskBrowserViewModel)
        {
            _apiService = apiService;
            _announcementService = announcementService;
            _userStore = userStore;
            _kioskStore = kioskStore;
            _kioskBrowserViewModel = kioskBrowserViewModel;
        }

        public override async Task ExecuteAsync(object parameter)
        {
            try
            {
                // The server logout runs first. If it throws HttpRequestException, the local user
                // and favourites are left as they were and only the warning box appears.
                await _apiService.Logout();
                _userStore.Logout();
                _kioskStore.DeleteAllFavoritePapers();
                _kioskBrowserViewModel.DeleteAllFavoritePapers();
                MessageBox.Show(LocalizedStrings.Instance["SuccessLogout"], LocalizedStrings.Instance["MessageBoxTitleSuccess"]);
            }
            catch (HttpRequestException)
            {
                MessageBox.Show(LocalizedStrings.Instance["ExceptionHttpLogout"], LocalizedStrings.Instance["MessageBoxTitleWarning"]);
            }

            // The announcement sign-out runs whether or not the API logout succeeded. Every
            // exception from it is swallowed, so it never shows a message.
            try
            {
                await _announcementService.SignOut();
            }
            catch { }
        }
    }
}
