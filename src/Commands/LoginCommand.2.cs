using System.ComponentModel;
using System.Net.Http;
using System.Threading.Tasks;
using System.Windows;
using WelneZa.Models;
using WelneZa.Resources;
using WelneZa.Services;
using WelneZa.Stores;
using WelneZa.Util;
using WelneZa.ViewModels;

namespace WelneZa.Commands;

/// <summary>
/// Signs in with the entered name and a hashed password, then navigates on success.
/// </summary>
public class LoginCommand : AsyncComandBase
{
    private readonly LoginViewModel _loginViewModel;
    private readonly UserStore _userStore;
    private readonly IApiService _apiService;
    private readonly INavigationService _navigationService;

    public LoginCommand(LoginViewModel loginViewModel, UserStore userStore, IApiService apiService, INavigationService navigationService)
    {
        _loginViewModel = loginViewModel;
        _userStore = userStore;
        _apiService = apiService;
        _navigationService = navigationService;

        _loginViewModel.PropertyChanged += OnLoginPropertyChanged;
    }

    public override bool CanExecute(object parameter)
    {
        // Only the user name is required; an empty password is allowed.
        return !string.IsNullOrEmpty(_loginViewModel.Username) && base.CanExecute(parameter);
    }

    public override async Task ExecuteAsync(object parameter)
    {
        try
        {
            string userName = _loginViewModel.Username;
            string password = _loginViewModel.Password;
            
            // An empty or null password is sent unhashed, so the hash of an empty string is never
            // produced.
            if (!string.IsNullOrEmpty(_loginViewModel.Password))
            {
                password = EncryptionHelper.GenerateHash(password);
            }

            User user = new User()
            {
                UserName = userName,
                Password = password
            };

            // The user is stored only after the server accepts the login, so a failed attempt
            // never replaces the current user.
            if (await _apiService.Login(user.UserName, user.Password))
            {
                _userStore.SetUser(user);

                _navigationService.Navigate();
            }
            else
            {
                MessageBox.Show(LocalizedStrings.Instance["ExceptionCouldNotLogin"],
                    LocalizedStrings.Instance["MessageBoxTitleWarning"]);
            }
        }
        catch (HttpRequestException)
        {
            MessageBox.Show(LocalizedStrings.Instance["ExceptionHttpLogin"],
                LocalizedStrings.Instance["MessageBoxTitleWarning"]);
        }
    }

    private void OnLoginPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        if (e.PropertyName == nameof(LoginViewModel.Username))
        {
            OnCanExecuteChanged();
        }
    }
}
