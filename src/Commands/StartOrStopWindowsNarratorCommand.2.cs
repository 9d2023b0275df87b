using WelneZa.Util;
using WelneZa.ViewModels;
using System;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Interop;

namespace WelneZa.Commands
{
    /// <summary>
    /// Toggles the Windows Narrator process. It only stops Narrator when this command started it.
    /// </summary>
    class StartOrStopWindowsNarratorCommand : CommandBase
    {
        private readonly MenuBarViewModel _menuBarViewModel;
        private readonly Stores.SettingsStore _settingsStore;

        public bool NarratorStartedByWelneZa { get; private set; } = false;

        public StartOrStopWindowsNarratorCommand(MenuBarViewModel menuBarViewModel, Stores.SettingsStore settingsStore)
        {
            _menuBarViewModel = menuBarViewModel;
            _settingsStore = settingsStore;
        }

        public override void Execute(object parameter)
        {
            if (NarratorStartedByWelneZa)
            {
                try
                {
                    // A failed kill leaves the flag and setting unchanged, because the exception
                    // is swallowed.
                    Process.GetProcessesByName("Narrator").FirstOrDefault()?.Kill();
                    NarratorStartedByWelneZa = false;
                    _settingsStore.EnableWindowsNarrator = false;
                }
                catch (Exception) 
                {
                }
            }
            else if ( !Process.GetProcessesByName("Narrator").Any())
            {
                nint oldValue = 0;
                try
                {
                    // Disable the file system redirection.
                    Wow64Interop.DisableWow64FSRedirection(ref oldValue);

                    var narratorProcess = new Process
                    {
                        StartInfo =
                        {
                            FileName = "Narrator.exe",
                            WorkingDirectory = Environment.GetFolderPath(Environment.SpecialFolder.System),
                        }
                    };
                    narratorProcess.Start();
                    NarratorStartedByWelneZa = true;
                    _settingsStore.EnableWindowsNarrator = true;
                }
                catch (Exception ex)
                {
                    MessageBox.Show($"Could not start Narrator:\n{ex.Message}", "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }

            // Runs on every call, so that the internal narrator is turned off when both would be
            // active.
            _menuBarViewModel.NarratorCoordinatorCommand.Execute(this);
        }
    }
}
