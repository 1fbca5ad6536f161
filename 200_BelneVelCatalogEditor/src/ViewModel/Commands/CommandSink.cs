using System;
using System.Collections.Generic;
using System.Windows.Input;

namespace BelneVel.CatalogEditor.ViewModel.Commands
{
    /// <summary>
    /// Command sink a view model delegates to: it holds, per registered command, the check whether
    /// the command can run and what it does. A command that was not registered is not handled.
    /// </summary>
    public class CommandSink : ICommandSink
    {
        /// <summary>
        /// The "can execute" check of each registered command
        /// </summary>
        private readonly Dictionary<ICommand, Predicate<object>> canExecuteByCommand = new Dictionary<ICommand, Predicate<object>>();

        /// <summary>
        /// The action of each registered command
        /// </summary>
        private readonly Dictionary<ICommand, Action<object>> executeByCommand = new Dictionary<ICommand, Action<object>>();

        /// <summary>
        /// Registers a command with its check and its action; a command registered again gets the new ones.
        /// </summary>
        /// <param name="command">the command</param>
        /// <param name="canExecute">tells whether the command can run for a parameter</param>
        /// <param name="execute">runs the command for a parameter</param>
        public void RegisterCommand(ICommand command, Predicate<object> canExecute, Action<object> execute)
        {
            if (command == null)
            {
                throw new ArgumentNullException(nameof(command));
            }

            if (canExecute == null)
            {
                throw new ArgumentNullException(nameof(canExecute));
            }

            if (execute == null)
            {
                throw new ArgumentNullException(nameof(execute));
            }

            this.canExecuteByCommand[command] = canExecute;
            this.executeByCommand[command] = execute;
        }

        /// <summary>
        /// Removes a registered command.
        /// </summary>
        /// <param name="command">the command</param>
        public void UnregisterCommand(ICommand command)
        {
            this.canExecuteByCommand.Remove(command);
            this.executeByCommand.Remove(command);
        }

        /// <inheritdoc />
        public bool CanExecuteCommand(ICommand command, object parameter, out bool handled)
        {
            if (command != null && this.canExecuteByCommand.TryGetValue(command, out var canExecute))
            {
                handled = true;
                return canExecute(parameter);
            }

            handled = false;
            return false;
        }

        /// <inheritdoc />
        public void ExecuteCommand(ICommand command, object parameter, out bool handled)
        {
            if (command != null && this.executeByCommand.TryGetValue(command, out var execute))
            {
                handled = true;
                execute(parameter);
                return;
            }

            handled = false;
        }
    }
}
