/*
 * Stand-in for the Windows API Code Pack's folder picker, which no package serves here: the
 * members SetAudioOutputFolderCommand calls, doing the work with WPF's OpenFolderDialog.
 */
using System;
using Microsoft.Win32;

namespace Microsoft.WindowsAPICodePack.Dialogs
{
    public enum CommonFileDialogResult
    {
        None,
        Ok,
        Cancel
    }

    public class CommonOpenFileDialog : IDisposable
    {
        public string Title { get; set; }
        /// <summary>Only folders are picked; the flag is kept for the callers.</summary>
        public bool IsFolderPicker { get; set; }
        public bool Multiselect { get; set; }
        public string InitialDirectory { get; set; }
        public string FileName { get; private set; }

        public CommonFileDialogResult ShowDialog()
        {
            var dialog = new OpenFolderDialog { Title = Title, Multiselect = Multiselect, InitialDirectory = InitialDirectory };
            if (dialog.ShowDialog() != true) return CommonFileDialogResult.Cancel;
            FileName = dialog.FolderName;
            return CommonFileDialogResult.Ok;
        }

        public void Dispose()
        {
        }
    }
}
