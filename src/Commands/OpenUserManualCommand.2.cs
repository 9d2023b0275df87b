using System;
using System.Diagnostics;
using WelneZa.Resources;

namespace WelneZa.Commands;

/// <summary>
/// Opens the localized manual file from the Assets folder next to the executable.
/// </summary>
public class OpenUserManualCommand : CommandBase
{
    public override void Execute(object parameter)
    {
        try
        {
            // The file name comes from localized strings, so each language can ship its own
            // manual.
            string userManual = AppDomain.CurrentDomain.BaseDirectory + @"Assets\" +
                                LocalizedStrings.Instance["UserManual"];

            Process.Start(userManual);
        }
        catch (Exception)
        {
        }
    }
}
