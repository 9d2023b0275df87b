using System;
using System.Windows.Input;
using WelneZa.Commands;

namespace WelneZa.Commands;

public abstract class CommandBase : ICommand
{
    public event EventHandler? CanExecuteChanged;
        
    /// <summary>
    /// Always allowed unless overridden.
    /// </summary>
    public virtual bool CanExecute(object parameter) => true;
        
    /// <summary>
    /// Call when availability changes so bound controls query CanExecute again.
    /// </summary>
    protected void OnCanExecuteChanged()
    {
        CanExecuteChanged?.Invoke(this, EventArgs.Empty);
    }
        
    public abstract void Execute(object parameter);
}
