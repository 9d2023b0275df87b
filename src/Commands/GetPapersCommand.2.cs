using System;
using System.Net.Http;
using System.Threading.Tasks;
using System.Windows;
using WelneZa.Resources;
using WelneZa.Services;
using WelneZa.Stores;
using WelneZa.ViewModels;

namespace WelneZa.Commands;

/// <summary>
/// Signs in and then loads the paper list while showing the loading state.
/// </summary>
public class GetPapersCommand : AsyncComandBase
{
    private readonly KioskStore _kioskStore;
    private readonly UserStore _userStore;
    private readonly IApiService _apiService;
    private readonly KioskBrowserViewModel _kioskBrowserViewModel;

    public GetPapersCommand(KioskBrowserViewModel kioskBrowserViewModel, KioskStore kioskStore, UserStore userStore, IApiService apiService)
    {
        _kioskStore = kioskStore;
        _userStore = userStore;
        _apiService = apiService;
        _kioskBrowserViewModel = kioskBrowserViewModel;
    }

    public override async Task ExecuteAsync(object parameter)
    {
        _kioskBrowserViewModel.IsLoading = true;

        try
        {
            bool loginSuccessful;

            // A stored user signs in with its saved name and hash; otherwise the default guest
            // login is used.
            if (_userStore.UserIsLoggedIn)
            {
                loginSuccessful = await _apiService.Login(_userStore.CurrentUser.UserName, _userStore.CurrentUser.Password);
            }
            else
            {
                loginSuccessful = await _apiService.Login();
            }
            
            // If login returns false, nothing is loaded and no message is shown.
            if (loginSuccessful)
            {
                var papers = await _apiService.GetPaperList();

                _kioskStore.UpdatePapers(papers);
                _kioskBrowserViewModel.UpdatePapers(papers);
                // Favourites get their newest issue dates from the same paper list.
                _kioskBrowserViewModel.UpdateFavoritesIssueDates(papers);

                _kioskBrowserViewModel.ComboBoxPaperIsFocused = true;
            }
        }
        catch (HttpRequestException)
        {
            MessageBox.Show(LocalizedStrings.Instance["ExceptionHttpGetPapers"],
                LocalizedStrings.Instance["MessageBoxTitleWarning"]);
        }
        catch (Exception)
        {
            MessageBox.Show(LocalizedStrings.Instance["ExceptionCouldNotLoadKiosk"],
                LocalizedStrings.Instance["MessageBoxTitleWarning"]);
        }
        finally
        {
            // Always reset, so the loading indicator never sticks.
            _kioskBrowserViewModel.IsLoading = false;
        }
    }
}
