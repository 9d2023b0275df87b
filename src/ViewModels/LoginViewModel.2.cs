using WelneZa.Commands;
using WelneZa.Services;
using WelneZa.Stores;
using System.Windows.Input;

namespace WelneZa.ViewModels {
    /// <summary>
    /// Username raises change notifications for binding. Password is a plain property, because a
    /// password box cannot bind to it and it is set from code.
    /// </summary>
    public class LoginViewModel : ViewModelBase {

        #region Properties

        private string _username;
        public string Username {
            get {
                return _username;
            }
            set {
                _username = value;
                OnPropertyChanged(nameof(Username));
            }
        }

        public string Password { get; set; }

        #endregion Properties

        #region Commands

        public ICommand LoginCommand { get; }
        public ICommand CloseModalCommand { get; }

        #endregion Commands

        /// <summary>
        /// The close navigation service is shared: LoginCommand receives it too, so a successful
        /// login can close the same modal.
        /// </summary>
        public LoginViewModel(UserStore userStore, IApiService apiService, INavigationService closeNavigationService) {
            LoginCommand = new LoginCommand(this, userStore, apiService, closeNavigationService);
            CloseModalCommand = new NavigateCommand(closeNavigationService);
        }
    }
}
