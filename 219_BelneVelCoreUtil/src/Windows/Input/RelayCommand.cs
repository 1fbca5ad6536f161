/*
 * An ICommand that runs a delegate and asks an optional predicate whether it may run; with no
 * predicate it can always run.
 */
namespace BelneVel.CoreUtil.Windows.Input
{
    using System;
    using System.Windows.Input;

    /// <summary>
    /// A command that calls the given delegates.
    /// </summary>
    public class RelayCommand : ICommand
    {
        private readonly Action<object> execute;

        private readonly Predicate<object> canExecute;

        public RelayCommand(Action<object> execute)
            : this(execute, null)
        {
        }

        public RelayCommand(Action<object> execute, Predicate<object> canExecute)
        {
            this.execute = execute ?? throw new ArgumentNullException(nameof(execute));
            this.canExecute = canExecute;
        }

        public RelayCommand(Action execute, Func<bool> canExecute = null)
            : this(p => execute(), canExecute == null ? null : p => canExecute())
        {
            // The wrapping lambda passed on is never null, so this check, which runs after the
            // chained constructor, is what rejects a missing action.
            if (execute == null)
            {
                throw new ArgumentNullException(nameof(execute));
            }
        }

        /// <summary>
        /// Handlers go to CommandManager.RequerySuggested, so they fire whenever WPF requeries
        /// commands, not only for this one.
        /// </summary>
        public event EventHandler CanExecuteChanged
        {
            add => CommandManager.RequerySuggested += value;
            remove => CommandManager.RequerySuggested -= value;
        }

        public bool CanExecute(object parameter) => this.canExecute == null || this.canExecute(parameter);

        public void Execute(object parameter) => this.execute(parameter);

        /// <summary>
        /// Asks WPF to requery every command, not just this one.
        /// </summary>
        public void RaiseCanExecuteChanged() => CommandManager.InvalidateRequerySuggested();
    }
}
