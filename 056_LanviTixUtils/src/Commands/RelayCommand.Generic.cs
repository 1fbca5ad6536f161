/*
 * Wraps a delegate as a WPF ICommand: Execute casts the parameter to T and runs the action,
 * CanExecute consults the predicate, and CanExecuteChanged hands its subscribers to
 * CommandManager.RequerySuggested.
 */
using System;
using System.Windows.Input;

namespace LanviTix.Utils.Commands
{
    public class RelayCommand<T> : ICommand
    {
        private readonly Action<T> action;
        private readonly Predicate<object> canBeExecuted;

        public RelayCommand(Action<T> action, Predicate<object> canBeExecuted)
        {
            this.action = action;
            this.canBeExecuted = canBeExecuted;
        }

        public RelayCommand(Action<T> action, bool canBeExecuted)
        {
            this.action = action;
            // The flag is captured once, so CanExecute returns that fixed value for every
            // parameter.
            this.canBeExecuted = o => canBeExecuted;
        }

        public event EventHandler CanExecuteChanged
        {
            add => CommandManager.RequerySuggested += value;
            remove => CommandManager.RequerySuggested -= value;
        }

        public bool CanExecute(object parameter)
        {
            return canBeExecuted == null || canBeExecuted(parameter);
        }

        public void Execute(object parameter)
        {
            action((T)parameter);
        }
    }
}
