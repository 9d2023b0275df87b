using System.Windows;
using System.Windows.Input;

namespace WelneZa.Commands;

/// <summary>
/// Moves keyboard focus to the element before the FrameworkElement passed in.
/// </summary>
public class TraversePreviousCommand : CommandBase
{
    public override void Execute(object parameter)
    {
        ((FrameworkElement)parameter).MoveFocus(new TraversalRequest(FocusNavigationDirection.Previous));
    }
}
