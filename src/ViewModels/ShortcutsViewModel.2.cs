using WelneZa.Commands;
using WelneZa.Services;
using System.Windows.Input;

namespace WelneZa.ViewModels
{
    /// <summary>
    /// Only offers a close command; the shortcut dialog keeps no state.
    /// </summary>
    public class ShortcutsViewModel : ViewModelBase
    {
        public ICommand CloseModalCommand { get; }

        public ShortcutsViewModel(INavigationService closeModalNavigationService)
        {
            CloseModalCommand = new NavigateCommand(closeModalNavigationService);
        }
    }
}
