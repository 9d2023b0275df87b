using WelneZa.Util;
using WelneZa.ViewModels;
using System.Windows;
using System.Windows.Input;

namespace WelneZa.Commands.Speech
{
    /// <summary>
    /// Ctrl plus a top-row digit selects a voice by index; Ctrl+3 selects index 3.
    /// </summary>
    public class WindowKeyDownCommand : CommandBase
    {
        private readonly MainViewModel _mainViewModel;

        public WindowKeyDownCommand(MainViewModel mainViewModel)
        {
            _mainViewModel = mainViewModel;
        }

        public override void Execute(object parameter)
        {
            if (parameter is not KeyEventArgs e) 
                return;

            // Only Ctrl alone matches; Ctrl+Shift+digit is ignored.
            if (Keyboard.Modifiers == ModifierKeys.Control && e.Key >= Key.D0 && e.Key <= Key.D9)
            {
                int index = e.Key - Key.D0;

                if (_mainViewModel.SelectVoiceNameCommand.CanExecute(index))
                {
                    _mainViewModel.SelectVoiceNameCommand.Execute(index);
                }
            }
        }
    }
}
