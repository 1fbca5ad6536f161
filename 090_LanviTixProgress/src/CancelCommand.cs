/*
 * Command that cancels a given CancellationTokenSource and can be bound to a cancel button; it is
 * enabled only while a source exists and cancellation has not yet been requested.
 */
using System;
using System.Threading;
using System.Windows.Input;

namespace LanviTix.Progress
{
    public class CancelCommand : ICommand
    {
        private readonly CancellationTokenSource cancellationTokenSource;

        public CancelCommand(CancellationTokenSource cancellationTokenSource)
        {
            this.cancellationTokenSource = cancellationTokenSource;
        }

        public event EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter)
        {
            return !(cancellationTokenSource is null) && !cancellationTokenSource.IsCancellationRequested;
        }

        public void Execute(object parameter)
        {
            cancellationTokenSource.Cancel();
            // Both notifications make bound controls query CanExecute again, which now returns
            // false, so the button disables after one click.
            CanExecuteChanged?.Invoke(this, EventArgs.Empty);
            CommandManager.InvalidateRequerySuggested();
        }
    }
}
