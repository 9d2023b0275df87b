/*
 * Base for the commands here. Each command is enabled by default, and subclasses call
 * OnCanExecuteChanged so that WPF re-queries CanExecute.
 */
using System;
using System.Windows.Input;

namespace WelneZa.Commands
{
    public abstract class CommandBase : ICommand
    {
        public abstract void Execute(object parameter);

        public event EventHandler CanExecuteChanged;

        public virtual bool CanExecute(object parameter)
        {
            return true;
        }

        protected void OnCanExecuteChanged()
        {
            CanExecuteChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
