/*
 * Command that cancels the progress dialog by calling Cancel on the dialog's view model, ignoring
 * its parameter.
 */
using WelneZa.ViewModels;

namespace WelneZa.Commands {
  public class CancelProgressDialogCommand : CommandBase {
    private readonly ProgressDialogViewModel _progressDialogViewModel;

    public CancelProgressDialogCommand(ProgressDialogViewModel progressDialogViewModel) {
      _progressDialogViewModel = progressDialogViewModel;
    }

    public override void Execute(object parameter) {
      _progressDialogViewModel.Cancel();
    }
  }
}
