/*
 * Logs a user in from the login form. CanExecute follows only the Username property. ExecuteAsync
 * hashes the password, asks the API service to authorize the pair and, on success, stores the user
 * and navigates away. A refusal and an HttpRequestException each end in a localized warning box,
 * and in both cases the store and navigation are left untouched.
 */
using System;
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

namespace WelneZa.Commands
{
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
            // Re-raises CanExecuteChanged whenever Username changes, so the login button enables
            // as soon as a name is typed; the password plays no part in this check.
            _loginViewModel.PropertyChanged += OnLoginPropertyChanged;
        }

        public override bool CanExecute(object parameter)
        {
            return !string.IsNullOrEmpty(_loginViewModel.Username) && base.CanExecute(parameter);
        }

        public override async Task ExecuteAsync(object parameter)
        {
            try
            {
                string username = _loginViewModel.Username;
                string password = _loginViewModel.Password;

                // An empty or null password is sent unhashed. Any other password is replaced by
                // its hash before use, so the stored User never holds the typed text.
                if (!string.IsNullOrEmpty(_loginViewModel.Password))
                {
                    password = EncryptionHelper.GenerateHash(password);
                }

                User user = new User()
                {
                    UserName = username,
                    Password = password
                };
                // Only HttpRequestException is caught below; any other failure from Login
                // propagates to the caller.
                bool isPermitted = await _apiService.Login(user.UserName, user.Password);

                if (isPermitted)
                {
                    _userStore.SetUser(user);
                    _navigationService.Navigate();
                }
                else
                    MessageBox.Show(LocalizedStrings.Instance["ExceptionCouldNotLogin"], LocalizedStrings.Instance["MessageBoxTitleWarning"]);
            }
            catch (HttpRequestException)
            {
                MessageBox.Show(LocalizedStrings.Instance["ExceptionHttpLogin"], LocalizedStrings.Instance["MessageBoxTitleWarning"]);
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
}
