/*
 * Toggles the internal narrator setting, lets the narrator coordinator react to the new state, and
 * plays an on or off sound.
 */
using System;
using System.Windows;
using WelneZa.Models;
using WelneZa.Stores;
using WelneZa.Util;
using WelneZa.ViewModels;

namespace WelneZa.Commands.Settings
{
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
            // This runs after the flip, so the coordinator sees the new value. Passing this tells
            // the coordinator which narrator changed.
            _menuBarViewModel.NarratorCoordinatorCommand.Execute(this);

            // A failure to play the sound is swallowed, so it never blocks or undoes the toggle.
            try
            {
                Sound soundToPlay = _settingsStore.EnableInternalNarrator ? Sound.ToggleOn : Sound.ToggleOff;
                SoundEffectPlayer.Instance.PlaySound(soundToPlay);
            }
            catch (Exception) { }
        }
    }
}
