/*
 * Moves keyboard focus from the element passed as the parameter to the next element in tab order.
 * The parameter must be a FrameworkElement.
 */
using System.Windows;
using System.Windows.Input;

namespace WelneZa.Commands
{
    public class TraverseNextCommand : CommandBase
    {
        public override void Execute(object parameter)
        {
            ((FrameworkElement)parameter).MoveFocus(
                    new TraversalRequest(FocusNavigationDirection.Next));
        }
    }
}
