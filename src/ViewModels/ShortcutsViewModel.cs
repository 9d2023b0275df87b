/*
 * View model for the shortcuts modal; its only behaviour is closing the modal through the
 * navigation service it is given.
 */
using WelneZa.Commands;
using WelneZa.Services;
using System.Windows.Input;

namespace WelneZa.ViewModels
{
    public class ShortcutsViewModel : ViewModelBase
    {
        public ICommand CloseModalCommand { get; }

        public ShortcutsViewModel(INavigationService closeModalNavigationService)
        {
            CloseModalCommand = new NavigateCommand(closeModalNavigationService);
        }
    }
}
