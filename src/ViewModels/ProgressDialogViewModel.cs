/*
 * Backs a progress dialog. The operation that owns the dialog sets the title, percentage,
 * description and cancel-button focus, and each change notifies the view. The cancel command calls
 * Cancel, which raises OperationCancelled for the running operation to handle; this view model
 * stops nothing itself.
 */
using WelneZa.Commands;
using System;
using System.Windows.Input;

namespace WelneZa.ViewModels
{
    public class ProgressDialogViewModel : ViewModelBase
    {
        private string _title;
        public string Title 
        { 
            get => _title; 
            set 
            { 
                _title = value;
                OnPropertyChanged(nameof(Title));
            } 
        }

        private int _percentage;
        /// <summary>
        /// Stored exactly as given, with no clamping to the range 0 to 100.
        /// </summary>
        public int Percentage 
        { 
            get => _percentage; 
            set 
            { 
                _percentage = value;
                OnPropertyChanged(nameof(Percentage));
            } 
        }

        private string _description;
        public string Description 
        { 
            get => _description; 
            set 
            { 
                _description = value;
                OnPropertyChanged(nameof(Description));
            } 
        }

        private bool _buttonCancelIsFocused;
        public bool ButtonCancelIsFocused
        {
            get => _buttonCancelIsFocused;
            set
            {
                _buttonCancelIsFocused = value;
                OnPropertyChanged(nameof(ButtonCancelIsFocused));
            }
        }

        public event Action OperationCancelled;

        public ICommand CancelOperationCommand { get; }

        public ProgressDialogViewModel()
        {
            CancelOperationCommand = new CancelProgressDialogCommand(this);
        }

        /// <summary>
        /// With no subscriber this does nothing. Each call raises the event again, so handlers see
        /// repeated cancels.
        /// </summary>
        public void Cancel()
        {
            OperationCancelled?.Invoke();
        }
    }
}
