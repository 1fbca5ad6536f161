/*
 * Base for the dialog's WPF commands. Subclasses supply Execute and may override CanExecute, which
 * is true by default. CanExecuteChanged is tied to CommandManager.RequerySuggested, so WPF
 * re-queries CanExecute when input changes.
 */
using System;
using System.Windows.Input;

namespace BelneVel.Diff.ViewModels.Commands
{
    public abstract class CommandBase : ICommand
    {
        #region Methods and Operators
        public abstract void Execute(object parameter);

        public virtual event EventHandler CanExecuteChanged {
            add
            {
                CommandManager.RequerySuggested += value;
            }
            remove
            {
                CommandManager.RequerySuggested -= value;
            }
        }

        public virtual bool CanExecute(object parameter)
        {
            return true;
        }
        #endregion
    }
}
