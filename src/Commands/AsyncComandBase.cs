/*
 * Runs an asynchronous ExecuteAsync from WPF's synchronous Execute and keeps the command disabled
 * until that task finishes.
 */
using System.Threading.Tasks;

namespace WelneZa.Commands
{
    public abstract class AsyncComandBase : CommandBase
    {
        private bool _isExecuting;

        public abstract Task ExecuteAsync(object parameter);

        private bool IsExecuting
        {
            get { return _isExecuting; }
            set
            {
                _isExecuting = value;
                // Raising the event here makes bound controls re-query CanExecute at the start and
                // end of every run.
                OnCanExecuteChanged();
            }
        }

        public override bool CanExecute(object parameter)
        {
            return !IsExecuting && base.CanExecute(parameter);
        }

        public async override void Execute(object parameter)
        {
            IsExecuting = true;

            try
            {
                // If ExecuteAsync throws, finally still clears the flag before the exception
                // leaves this async void method.
                await ExecuteAsync(parameter);
            }
            finally
            {
                IsExecuting = false;
            }
        }
    }
}
