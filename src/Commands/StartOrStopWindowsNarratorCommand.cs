/*
 * Toggles the system Narrator. It stops Narrator only when this command started it, and starts it
 * only when no Narrator process is running. It mirrors the result in the EnableWindowsNarrator
 * setting and always notifies the menu bar's coordinator command afterwards.
 */
using WelneZa.Resources;
using WelneZa.Stores;
using WelneZa.Util;
using WelneZa.ViewModels;
using System;
using System.Diagnostics;
using System.Linq;
using System.Windows;

namespace WelneZa.Commands {
  internal class StartOrStopWindowsNarratorCommand : CommandBase {
    private readonly MenuBarViewModel _menuBarViewModel;
    private readonly SettingsStore _settingsStore;

    /// <summary>
    /// True only between a successful start by this command and a successful stop, so a Narrator
    /// started elsewhere is never killed here.
    /// </summary>
    public bool NarratorStartedByWelneZa { get; private set; } = false;

    public StartOrStopWindowsNarratorCommand(MenuBarViewModel menuBarViewModel, SettingsStore settingsStore) {
      _menuBarViewModel = menuBarViewModel;
      _settingsStore = settingsStore;
    }

    public override void Execute(object parameter) {
      if (NarratorStartedByWelneZa) {
        try {
          using Process process = Process.GetProcessesByName("Narrator").FirstOrDefault();
          // Kills the first process named Narrator; if anything here throws, the flag and the
          // setting stay unchanged.
          process?.Kill();
          NarratorStartedByWelneZa = false;
          _settingsStore.EnableWindowsNarrator = false;
        } catch (Exception) { }
      } else if (Process.GetProcessesByName("Narrator").Length == 0) {
        IntPtr wow64Value = IntPtr.Zero;
        bool isRedirectionDisabled = false;
        try {
          isRedirectionDisabled = Wow64Interop.DisableWow64FSRedirection(ref wow64Value);
          using Process process = new() {
            StartInfo = {
            FileName = "Narrator.exe",
            UseShellExecute = true,
            WorkingDirectory = Environment.GetFolderPath(Environment.SpecialFolder.System)
          }
          };
          process.Start();
          NarratorStartedByWelneZa = true;
          _settingsStore.EnableWindowsNarrator = true;
        } catch (Exception ex) {
          MessageBox.Show("Could not start Narrator:\n" + ex.Message, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
        } finally {
          if (isRedirectionDisabled) Wow64Interop.RevertWow64FSRedirection(wow64Value);
        }
      }

      // Runs in every case, including when Narrator was already running without being started here
      // and neither branch acted; this command is passed as the parameter.
      _menuBarViewModel.NarratorCoordinatorCommand.Execute(this);
    }
  }
}
