/*
 * Opens the string passed as the parameter through the shell, which hands it to its default
 * handler. Any failure is ignored.
 */
using WelneZa.Resources;
using System;
using System.Diagnostics;

namespace WelneZa.Commands
{
    public class OpenUriCommand : CommandBase
    {
        public override void Execute(object parameter)
        {
            try
            {
                Process.Start(new ProcessStartInfo((string)parameter) { UseShellExecute = true });
            }
            catch (Exception) { }
        }
    }
}
