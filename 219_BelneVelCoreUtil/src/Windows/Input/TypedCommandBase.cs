namespace BelneVel.CoreUtil.Windows.Input
{
    using System;
    using System.Windows.Input;

    /// <summary>
    /// Base of commands with a parameter of type T; a parameter of another type cannot execute.
    /// </summary>
    public abstract class TypedCommandBase<T> : ICommand
    {
        public event EventHandler CanExecuteChanged
        {
            add => CommandManager.RequerySuggested += value;
            remove => CommandManager.RequerySuggested -= value;
        }

        public virtual bool CanExecute(T parameter) => true;

        public abstract void Execute(T parameter);

        public void RaiseCanExecuteChanged() => CommandManager.InvalidateRequerySuggested();

        bool ICommand.CanExecute(object parameter) => (parameter is T || parameter == null) && this.CanExecute(parameter == null ? default(T) : (T)parameter);

        void ICommand.Execute(object parameter) => this.Execute(parameter == null ? default(T) : (T)parameter);
    }
}
