/*
 * Lets the user pick the audio output folder with a single-folder picker that opens in an
 * app-named subfolder of Documents. The choice is stored only when the dialog is confirmed.
 */
using WelneZa.Resources;
using WelneZa.Stores;
using Microsoft.WindowsAPICodePack.Dialogs;
using System;
using System.IO;

namespace WelneZa.Commands {
  public class SetAudioOutputFolderCommand : CommandBase {
    private readonly SettingsStore _settingsStore;

    public SetAudioOutputFolderCommand(SettingsStore settingsStore) {
      _settingsStore = settingsStore;
    }

    public override void Execute(object parameter) {
      string startPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), LocalizedStrings.Instance["AppName"]);
      // Creates that start folder if it is missing so the picker can open there; an existing
      // folder is left as it is.
      Directory.CreateDirectory(startPath);

      using (CommonOpenFileDialog dialog = new() {
        Title = LocalizedStrings.Instance["FileExplorerSelectFolder"],
        IsFolderPicker = true,
        Multiselect = false,
        InitialDirectory = startPath
      }) {
        if (dialog.ShowDialog() == CommonFileDialogResult.Ok) {
          _settingsStore.AudioOutputFolder = dialog.FileName;
        }
      }
    }
  }
}
