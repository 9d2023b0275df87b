using System.Windows.Input;
using WelneZa.Commands;
using WelneZa.Services;

namespace WelneZa.ViewModels
{
    public class InfoViewModel : ViewModelBase
    {
        private string _versionText;

        public string VersionText
        {
            get => _versionText;
            set
            {
                _versionText = value;
                // Raised on every set, even when the value is unchanged.
                OnPropertyChanged(nameof(VersionText));
            }
        }

        public ICommand OpenUriCommand { get; }
        public ICommand SetVersionCommand { get; }
        public ICommand CloseModalCommand { get; }

        public InfoViewModel(INavigationService closeModalNavigationService)
        {
            OpenUriCommand = new OpenUriCommand();
            SetVersionCommand = new SetKioskVersionCommand(this);
            CloseModalCommand = new NavigateCommand(closeModalNavigationService);
        }

        public static InfoViewModel LoadViewModel(INavigationService closeModalNavigationService)
        {
            var viewModel = new InfoViewModel(closeModalNavigationService);
            // Runs the version command once before returning, so the dialog opens with its version
            // text already filled in. It takes no parameter.
            viewModel.SetVersionCommand.Execute(null);
            return viewModel;
        }
    }
}
