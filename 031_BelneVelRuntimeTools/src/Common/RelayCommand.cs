/*
 * ICommand that delegates Execute and CanExecute to the delegates it is given, so a view model can
 * expose a command without writing its own class.
 */
using System;
using System.Windows.Input;

namespace BelneVel.RuntimeTools.Common
{
	public class RelayCommand : ICommand
	{
		private readonly Action<object> execute;
		private readonly Predicate<object> canExecute;

		public RelayCommand(Action<object> execute) : this(execute, null)
		{
		}

		public RelayCommand(Action<object> execute, Predicate<object> canExecute)
		{
			if (execute == null)
			{
				throw new ArgumentNullException("execute");
			}
			this.execute = execute;
			this.canExecute = canExecute;
		}

		public bool CanExecute(object parameter)
		{
			// With no predicate, the command can always execute.
			return canExecute == null || canExecute(parameter);
		}

		public event EventHandler CanExecuteChanged
		{
			// The handlers are attached to CommandManager.RequerySuggested, so WPF re-asks
			// CanExecute on its own requery passes instead of waiting for this class to raise an
			// event.
			add { CommandManager.RequerySuggested += value; }
			remove { CommandManager.RequerySuggested -= value; }
		}

		public void Execute(object parameter)
		{
			execute(parameter);
		}
	}
}
