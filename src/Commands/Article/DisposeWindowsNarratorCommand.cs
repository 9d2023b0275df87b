/*
 * Ends the Windows Narrator by killing the first process named "Narrator", if one exists. Any
 * further processes with that name keep running, and every error is ignored.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using WelneZa.Stores;
using WelneZa.ViewModels;

namespace WelneZa.Commands.Article
{
    public class DisposeWindowsNarratorCommand : CommandBase
    {
        public override void Execute(object parameter)
        {
            try
            {
                Process.GetProcessesByName("Narrator").FirstOrDefault()?.Kill();
            }
            // If the Windows Narrator is already dead guess there is no need to handle an exception
            catch (Exception){ }
        }
    }
}
