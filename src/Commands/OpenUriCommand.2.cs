using System;
using System.Diagnostics;

namespace WelneZa.Commands;

/// <summary>
/// Opens the string parameter through the Windows shell.
/// </summary>
public class OpenUriCommand : CommandBase
{
    public override void Execute(object parameter)
    {
        // A non-string parameter throws InvalidCastException here, outside the try block.
        string uri = (string)parameter;

        // Failures to start the process are swallowed, so a bad URI does nothing.
        try
        {
            ProcessStartInfo startInfo = new ProcessStartInfo(uri) { UseShellExecute = true };

            Process.Start(startInfo);
        }
        catch (Exception)
        {
        }
    }
}
