/*
 * Backs the login dialog. It holds the entered username and password. The login command is given
 * this view model and the close navigation service, which also backs the cancel command.
 */
using WelneZa.Commands;
using WelneZa.Services;
using WelneZa.Stores;
using System.Windows.Input;

namespace WelneZa.ViewModels
{
    public class LoginViewModel : ViewModelBase
    {
        private string _username;

        public string Username
        {
            get
            {
                return _username;
            }
            set
            {
                _username = value;
                OnPropertyChanged(nameof(Username));
            }
        }

        /// <summary>
        /// Unlike Username, this raises no change notification, so values set from code are not
        /// pushed to the view.
        /// </summary>
        public string Password { get; set; }

        public ICommand LoginCommand { get; }
        public ICommand CloseModalCommand { get; }

        public LoginViewModel(UserStore userStore, IApiService apiService, INavigationService closeNavigationService)
        {
            LoginCommand = new LoginCommand(this, userStore, apiService, closeNavigationService);
            CloseModalCommand = new NavigateCommand(closeNavigationService);
        }
    }
}
