using System.Net.Http;
using System.Threading.Tasks;
using System.Windows;
using WelneZa.Resources;
using WelneZa.Services;
using WelneZa.Stores;
using WelneZa.ViewModels;

namespace WelneZa.Commands;

/// <summary>
/// Signs out on the server, then clears the local user and favourites.
/// </summary>
public class LogoutCommand : AsyncComandBase
{
    private readonly IApiService _apiService;
    private readonly UserStore _userStore;
    private readonly KioskStore _kioskStore;
    private readonly KioskBrowserViewModel _kioskBrowserViewModel;

    public LogoutCommand(IApiService apiService, UserStore userStore, KioskStore kioskStore, KioskBrowserViewModel kioskBrowserViewModel)
    {
        _apiService = apiService;
        _userStore = userStore;
        _kioskStore = kioskStore;
        _kioskBrowserViewModel = kioskBrowserViewModel;
    }

    public override async Task ExecuteAsync(object parameter)
    {
        try
        {
            // Local state is cleared only when the server call did not throw, so an HTTP failure
            // leaves the user signed in locally.
            await _apiService.Logout();

            _userStore.Logout();

            // Favourites belong to the signed-in user, so they are removed from both the store and
            // the view.
            _kioskStore.DeleteAllFavoritePapers();
            _kioskBrowserViewModel.DeleteAllFavoritePapers();

            MessageBox.Show(LocalizedStrings.Instance["SuccessLogout"],
                LocalizedStrings.Instance["MessageBoxTitleSuccess"]);
        }
        catch (HttpRequestException)
        {
            MessageBox.Show(LocalizedStrings.Instance["ExceptionHttpLogout"],
                LocalizedStrings.Instance["MessageBoxTitleWarning"]);
        }
    }
}
