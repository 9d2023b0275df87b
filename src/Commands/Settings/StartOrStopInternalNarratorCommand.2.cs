using WelneZa.Models;
using WelneZa.Stores;
using WelneZa.Util;
using WelneZa.ViewModels;
using System;

namespace WelneZa.Commands.Settings
{
    /// <summary>
    /// Flips the internal narrator setting and plays the matching sound.
    /// </summary>
    public class StartOrStopInternalNarratorCommand : CommandBase
    {
        private readonly MenuBarViewModel _menuBarViewModel;
        private readonly SettingsStore _settingsStore;

        public StartOrStopInternalNarratorCommand(MenuBarViewModel menuBarViewModel, SettingsStore settingsStore)
        {
            _menuBarViewModel = menuBarViewModel;
            _settingsStore = settingsStore;
        }

        public override void Execute(object parameter)
        {
            _settingsStore.EnableInternalNarrator = !_settingsStore.EnableInternalNarrator;

            // Coordination runs after the flip, so it sees the new state.
            _menuBarViewModel.NarratorCoordinatorCommand.Execute(this);

            try
            {
                var soundEffect = _settingsStore.EnableInternalNarrator ? Sound.NarratorEnabled : Sound.NarratorDisabled;
                SoundEffectPlayer.Instance.PlaySound(soundEffect);
            }
            catch(Exception) { }
        }
    }
}
