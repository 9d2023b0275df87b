/*
 * Opens the user manual from the Assets folder next to the program, taking the file name from the
 * localized strings so each language can name its own file. Failures are ignored.
 */
using WelneZa.Resources;
using System;
using System.Diagnostics;

namespace WelneZa.Commands
{
    public class OpenUserManualCommand : CommandBase
    {
        public override void Execute(object parameter)
        {
            try
            {
                Process.Start(new ProcessStartInfo(AppDomain.CurrentDomain.BaseDirectory + @"Assets\" + LocalizedStrings.Instance["UserManual"]) { UseShellExecute = true });
            }
            catch (Exception) { }
        }
    }
}
