namespace BelneVel.CoreUtil.Windows.Input
{
    using System;
    using System.Windows.Input;

    /// <summary>
    /// Base of commands that take no parameter.
    /// </summary>
    public abstract class ParameterlessCommandBase : ICommand
    {
        public event EventHandler CanExecuteChanged
        {
            add => CommandManager.RequerySuggested += value;
            remove => CommandManager.RequerySuggested -= value;
        }

        public virtual bool CanExecute() => true;

        public abstract void Execute();

        /// <summary>
        /// Runs the command; the parameter is not used.
        /// </summary>
        public void Execute(object parameter) => this.Execute();

        /// <summary>
        /// Whether the command can run; the parameter is not used.
        /// </summary>
        public bool CanExecute(object parameter) => this.CanExecute();

        public void RaiseCanExecuteChanged() => CommandManager.InvalidateRequerySuggested();

        bool ICommand.CanExecute(object parameter) => this.CanExecute();

        void ICommand.Execute(object parameter) => this.Execute();
    }
}
