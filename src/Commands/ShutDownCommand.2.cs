using System.Windows;

namespace WelneZa.Commands;

/// <summary>
/// Ends the whole WPF application.
/// </summary>
public class ShutDownCommand : CommandBase
{
    public override void Execute(object parameter)
    {
        Application.Current.Shutdown();
    }
}
