using System;
using System.Diagnostics;
using System.Linq;

namespace WelneZa.Commands.Article
{
    /// <summary>
    /// Kills the first running Narrator process, whoever started it. Failures are ignored.
    /// </summary>
    public class DisposeWindowsNarratorCommand : CommandBase
    {
        public override void Execute(object parameter)
        {
            try
            {
                Process.GetProcessesByName("Narrator").FirstOrDefault()?.Kill();
            }
            catch (Exception)
            {
            }
        }
    }
}
