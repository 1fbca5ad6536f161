using System;
using System.Diagnostics;
using System.Windows.Input;

namespace BelneVel.Editors.Common.Common
{
    /// <summary>
    /// An command whose sole purpose is to 
    /// relay its functionality to other
    /// objects by invoking delegates. The
    /// default return value for the CanExecute
    /// method is 'true'.
    /// </summary>
    public class RelayCommand
        : ICommand
    {
        private readonly Predicate<object> canExecute;
        private readonly Action<object> execute;

        /// <summary>
        /// Create a new command that can always execute.
        /// </summary>
        /// <param name="execute">The execution logic</param>
        public RelayCommand(Action<object> execute)
            : this(execute, null)
        {
        }

        /// <summary>
        /// Create a new command.
        /// </summary>
        /// <param name="execute">The execution logic</param>
        /// <param name="canExecute">The execution status logic</param>
        /// <exception cref="ArgumentNullException"><paramref name="execute"/> is null.</exception>
        public RelayCommand(Action<object> execute, Predicate<object> canExecute)
        {
            // execute is mandatory; canExecute may be null.
            if (execute == null)
            {
                throw new ArgumentNullException("execute");
            }

            this.execute = execute;
            this.canExecute = canExecute;
        }

        #region ICommand Members

        #region CanExecuteChanged

        /// <summary>
        /// Subscriptions go to CommandManager.RequerySuggested, which keeps only weak references,
        /// so a subscriber must keep its own handler alive. WPF also re-queries on its own after
        /// input.
        /// </summary>
        public event EventHandler CanExecuteChanged
        {
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        /// <summary>
        /// Sends a signal to menu entries, menu items, toolbar items, etc. 
        /// they show their enables status again. 
        /// </summary>
        public void RaiseCanExecuteChanged()
        {
            // This invalidates every command in the application, not just this one.
            CommandManager.InvalidateRequerySuggested();
        }

        #endregion

        [DebuggerStepThrough]
        public bool CanExecute(object parameter)
        {
            // Without a predicate the command is always executable.
            return this.canExecute == null ? true : this.canExecute(parameter);
        }

        public void Execute(object parameter)
        {
            this.execute(parameter);
        }

        #endregion
    }
}
