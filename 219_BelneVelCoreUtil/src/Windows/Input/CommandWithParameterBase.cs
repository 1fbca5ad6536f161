namespace BelneVel.CoreUtil.Windows.Input
{
    using System;
    using System.Windows.Input;

    /// <summary>
    /// Base of commands that act on their parameter; WPF asks them again whether they can run whenever it
    /// requeries its commands.
    /// </summary>
    public abstract class CommandWithParameterBase : ICommand
    {
        public event EventHandler CanExecuteChanged
        {
            add => CommandManager.RequerySuggested += value;
            remove => CommandManager.RequerySuggested -= value;
        }

        public virtual bool CanExecute(object parameter) => true;

        public abstract void Execute(object parameter);

        public void RaiseCanExecuteChanged() => CommandManager.InvalidateRequerySuggested();
    }
}
