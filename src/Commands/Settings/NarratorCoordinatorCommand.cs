/*
 * Keeps the internal narrator and the Windows narrator from both staying on. The internal
 * narrator's start/stop command passes itself as the parameter after flipping its setting. When
 * both settings are then true, this command runs the other narrator's command.
 */
using WelneZa.Stores;
using WelneZa.ViewModels;

namespace WelneZa.Commands.Settings
{
    /// <summary>
    /// Coordinates the narrator activation state between Internal/WindowsNarrator
    /// </summary>
    public class NarratorCoordinatorCommand : CommandBase
    {
        private readonly MenuBarViewModel _menuBarViewModel;
        private readonly SettingsStore _settingsStore;

        public NarratorCoordinatorCommand(MenuBarViewModel menuBarViewModel, SettingsStore settingsStore)
        {
            _menuBarViewModel = menuBarViewModel;
            _settingsStore = settingsStore;
        }

        public override void Execute(object parameter)
        {
            if (parameter == null)
                return;

            // Toggle off the current narrator if it is enabled, when toggling the other narrator
            if (parameter is StartOrStopInternalNarratorCommand && _settingsStore.EnableWindowsNarrator && _settingsStore.EnableInternalNarrator)
            {
                // For example, with the Windows narrator on and the internal one just switched on,
                // both flags are true, so the Windows command runs with a null parameter.
                _menuBarViewModel.StartOrStopWindowsNarratorCommand.Execute(null);
            }

            // The same check in the other direction: a Windows narrator command passed in while
            // both are enabled runs the internal narrator's command.
            if (parameter is StartOrStopWindowsNarratorCommand && _settingsStore.EnableInternalNarrator && _settingsStore.EnableWindowsNarrator)
            {
                _menuBarViewModel.StartOrStopInternalNarratorCommand.Execute(null);
            }
        }
    }
}
