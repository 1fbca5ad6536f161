using System;
using System.Windows.Input;

namespace LanviTix.Programming.Ui
{
  /// <summary>
  /// Command implementation for that relays the execute to an delegate.
  /// </summary>
  public class RelayCommand : ICommand
  {
    private readonly Predicate<object> canExecute;
    private readonly Action<object> execute;

    /// <summary>
    /// Initializes a new instance of the <see cref="RelayCommand"/> class.
    /// </summary>
    /// <param name="execute">the delegate to relay the execute to</param>
    public RelayCommand(Action<object> execute)
      : this(execute, null)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="RelayCommand"/> class.
    /// </summary>
    /// <param name="execute">the delegate to relay the execute to</param>
    /// <param name="canExecute">the predicate to check if the command can execute</param>
    public RelayCommand(Action<object> execute, Predicate<object> canExecute)
    {
      // The execute delegate is required. canExecute may be null.
      if (execute == null)
      {
        throw new ArgumentNullException("execute");
      }

      this.execute = execute;
      this.canExecute = canExecute;
    }

    /// <summary>
    /// Occurs when the ability to execute has changed
    /// </summary>
    public event EventHandler CanExecuteChanged
    {
      // Handlers go to CommandManager.RequerySuggested, so WPF re-queries CanExecute on its own
      // triggers, such as focus or input changes.
      add { CommandManager.RequerySuggested += value; }
      remove { CommandManager.RequerySuggested -= value; }
    }

    /// <summary>
    /// Triggers the re-evaluation if this command can execute.
    /// </summary>
    public void RaiseCanExecuteChanged()
    {
      // Makes WPF re-query every command, not only this one.
      CommandManager.InvalidateRequerySuggested();
    }

    /// <summary>
    /// Determines whether this command can execute.
    /// </summary>
    /// <param name="parameter">the command parameter</param>
    /// <returns>true if this command can execute</returns>
    [System.Diagnostics.DebuggerStepThrough]
    public bool CanExecute
        (object parameter)
    {
      // Without a predicate the command can always execute.
      return this.canExecute == null || this.canExecute(parameter);
    }

    /// <summary>
    /// Forwards the command execution to the registered delegate.
    /// </summary>
    /// <param name="parameter">the command parameter</param>
    public void Execute(object parameter)
    {
      this.execute(parameter);
    }
  }
}
