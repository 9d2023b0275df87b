/*
 * Turns key presses on the window into voice choices. With only Control held, ten consecutive keys
 * pick the installed voice at index 0 to 9 through the main view model's SelectVoiceNameCommand.
 */
using System.Windows.Input;
using WelneZa.ViewModels;

namespace WelneZa.Commands.Speech
{
    // This class is to register the key down events 
    public class WindowKeyDownCommand: CommandBase
    {
        private readonly MainViewModel _mainViewModel;
        
        public WindowKeyDownCommand(MainViewModel mainViewModel)
        {
            _mainViewModel = mainViewModel;
        }
        
        /// <summary>
        /// Excecute command when a comination of keys is pressed
        /// </summary>
        /// <param name="parameter">event param</param>
        public override void Execute(object parameter)
        {
            // Anything other than KeyEventArgs is ignored. The modifier test needs Control alone,
            // so Control with Shift does nothing. Ctrl+2 gives voice index 2.
            if (parameter is not KeyEventArgs e) return;

            // Check if the control key has been pressed
            if (Keyboard.Modifiers == ModifierKeys.Control)
            {
                // Check if this combination of keys is allowed
                if (e.Key >= Key.D0 && e.Key <= Key.D9)
                {
                    // Get the voice number
                    var voiceNumber = e.Key - Key.D0;
                    // Then we need to try and play the voice given a certain voice number
                    if (_mainViewModel.SelectVoiceNameCommand.CanExecute(voiceNumber))
                        _mainViewModel.SelectVoiceNameCommand.Execute(voiceNumber);
                }
            }
        }
    }
}
