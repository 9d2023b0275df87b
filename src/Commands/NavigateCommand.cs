/*
 * Forwards each execution to the injected navigation service's Navigate call, ignoring the command
 * parameter.
 */
using WelneZa.Services;

namespace WelneZa.Commands
{
    public class NavigateCommand : CommandBase
    {
        private readonly INavigationService _navigationService;

        public NavigateCommand(INavigationService navigationService)
        {
            _navigationService = navigationService;
        }

        public override void Execute(object parameter)
        {
            _navigationService.Navigate();
        }
    }
}
