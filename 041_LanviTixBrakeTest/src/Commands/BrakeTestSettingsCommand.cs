/*
 * Wraps an action as a command that runs it on Execute and is enabled only when the command
 * parameter is the boxed boolean true.
 */
using System;
using LanviTix.BrakeTest.Interfaces;

namespace LanviTix.BrakeTest.Commands
{
    public class BrakeTestSettingsCommand : IBrakeTestSettingsCommand
    {
        private readonly Action action;

        public event EventHandler CanExecuteChanged;

        public BrakeTestSettingsCommand(Action action)
        {
            this.action = action;
        }

        public bool CanExecute(object parameter)
        {
            // A null or non-bool parameter disables the command.
            return (parameter is bool && (bool) parameter);
        }

        public void Execute(object parameter)
        {
            action.Invoke();
        }

        public void RaiseCanExecuteChanged()
        {
            CanExecuteChanged?.Invoke(null, null);
        }
    }
}
