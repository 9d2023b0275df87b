/*
 * Speaks a one-time hint naming two narrator shortcuts, but only when JAWS or NVDA is installed
 * and no screen reader is currently active. The settings flag marks the hint as given and is set
 * only after the announcement is issued. If no such reader is installed, or one is active, the
 * flag stays false and the check runs again on a later call.
 */
using WelneZa.Models;
using WelneZa.Resources;
using WelneZa.Stores;
using WelneZa.Util;

namespace WelneZa.Commands.Narrator
{
    public class AnnounceNarratorShortcutCommand : CommandBase
    {
        private readonly SettingsStore _settingsStore;
        private const string shortCutWindowsNarrator = "Ctrl + Shift + W";
        private const string shortCutInternalNarrator = "Ctrl + Shift + S";

        public AnnounceNarratorShortcutCommand(SettingsStore settingsStore)
        {
            _settingsStore = settingsStore;
        }
        public override void Execute(object? parameter)
        {
            if (_settingsStore.IsNarratorShortcutAnnounced)
                return;
            if (ScreenReaderDetector.IsJawsInstalled() || ScreenReaderDetector.IsNvdaInstalled())
            {
                if (!ScreenReaderDetector.IsScreenReaderActive())
                {
                    // The two shortcut strings fill the localized template's placeholders in this
                    // order.
                    string announcement = string.Format(LocalizedStrings.Instance["AnnounceNarratorShortcut"], shortCutWindowsNarrator, shortCutInternalNarrator);
                    SpeechAnnouncement speechAnnouncement = new()
                    {
                        Text = announcement,
                        Sound = Sound.None,
                        IsVeryImportant = true
                    };
                    SpeechAnnouncer.Instance.AnnounceTextWithSynthesizer(speechAnnouncement, true);
                    _settingsStore.IsNarratorShortcutAnnounced = true;
                }
            }
        }
    }
}
