/*
 * Command contract that lets owners re-raise CanExecuteChanged on demand.
 */
using System.Windows.Input;

namespace LanviTix.BrakeTest.Interfaces
{
    public interface IBrakeTestSettingsCommand : ICommand
    {
        void RaiseCanExecuteChanged();
    }
}
