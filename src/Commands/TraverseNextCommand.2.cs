using System.Windows;
using System.Windows.Input;

namespace WelneZa.Commands;

/// <summary>
/// Moves keyboard focus to the next element after the FrameworkElement passed in.
/// </summary>
public class TraverseNextCommand : CommandBase
{
    public override void Execute(object parameter)
    {
        ((FrameworkElement)parameter).MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
    }
}
