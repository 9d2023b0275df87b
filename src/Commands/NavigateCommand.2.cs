using WelneZa.Services;

namespace WelneZa.Commands;

/// <summary>
/// Runs the injected navigation service, with no parameter and no guard.
/// </summary>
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
