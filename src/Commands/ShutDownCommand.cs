/*
 * Ends the WPF application through Application.Current.Shutdown.
 */
using System.Windows;

namespace WelneZa.Commands
{
    public class ShutDownCommand : CommandBase
    {
        public override void Execute(object parameter)
        {
            Application.Current.Shutdown();
        }
    }
}
