/*
 * Non-generic command whose action receives the raw object parameter; the one-argument constructor
 * passes a null predicate, so CanExecute always returns true.
 */
namespace LanviTix.Utils.Commands
{
    public class RelayCommand : RelayCommand<object>
    {
        public RelayCommand(System.Action<object> execute)
            : this(execute, canBeExecuted: null)
        {
            
        }

        public RelayCommand(System.Action<object> action, System.Predicate<object> canBeExecuted)
            : base(action, canBeExecuted)
        {
        }

        public RelayCommand(System.Action<object> action, bool canBeExecuted)
            : base(action, canBeExecuted)
        {
        }
    }
}
