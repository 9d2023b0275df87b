using WelneZa.Stores;
using WelneZa.ViewModels;
using System.Windows;

namespace WelneZa.Commands.Settings
{
    /// <summary>
    /// To avoid a deadlock when both narrators are active,
    /// this command ensures that the active narrator is disabled.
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

        /// <summary>
        /// The parameter is the command that just toggled. When both narrators end up on, the other
        /// one is turned off, so the latest choice wins.
        /// </summary>
        public override void Execute(object parameter)
        {
            if (parameter == null)
                return;

            if (parameter is StartOrStopInternalNarratorCommand)
            {
                if (_settingsStore.EnableWindowsNarrator && _settingsStore.EnableInternalNarrator)
                {
                    // The parameter is null here, so the Windows command's own call back to this
                    // coordinator returns at once.
                    _menuBarViewModel.StartOrStopWindowsNarratorCommand.Execute(null);
                }
            }

            if (parameter is StartOrStopWindowsNarratorCommand)
            {
                if (_settingsStore.EnableInternalNarrator && _settingsStore.EnableWindowsNarrator)
                {
                    _menuBarViewModel.StartOrStopInternalNarratorCommand.Execute(null);
                }
            }
        }
    }
}
