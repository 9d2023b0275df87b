using WelneZa.Commands;
using System;
using System.Windows.Input;

namespace WelneZa.ViewModels
{
    /// <summary>
    /// Holds the text and progress shown by the progress dialog. Cancelling is only signalled
    /// through OperationCancelled, and the running work is not touched here.
    /// </summary>
    public class ProgressDialogViewModel : ViewModelBase
    {
        private string _title;
        public string Title
        {
            get
            {
                return _title;
            }
            set
            {
                _title = value;
                OnPropertyChanged(nameof(Title));
            }
        }

        /// <summary>
        /// Stored as given; nothing here limits it to 0–100.
        /// </summary>
        private int _percentage;
        public int Percentage
        {
            get
            {
                return _percentage;
            }
            set
            {
                _percentage = value;
                OnPropertyChanged(nameof(Percentage));
            }
        }

        private string _description;
        public string Description
        {
            get
            {
                return _description;
            }
            set
            {
                _description = value;
                OnPropertyChanged(nameof(Description));
            }
        }

        private bool _buttonCancelIsFocused;
        public bool ButtonCancelIsFocused
        {
            get
            {
                return _buttonCancelIsFocused;
            }
            set
            {
                _buttonCancelIsFocused = value;
                OnPropertyChanged(nameof(ButtonCancelIsFocused));
            }
        }

        // Event handler to be triggered by command Cancel
        public event Action OperationCancelled;

        // Button commands
        public ICommand CancelOperationCommand { get; }

        public ProgressDialogViewModel()
        {
            CancelOperationCommand = new CancelProgressDialogCommand(this);
        }

        /// <summary>
        /// Does nothing when no handler is attached to OperationCancelled.
        /// </summary>
        public void Cancel()
        {
            OperationCancelled?.Invoke();
        }
    }
}
