using System.Linq;
using System.Windows.Input;

namespace BelneVel.CatalogEditor.ViewModel.Commands
{
    /// <summary>
    /// Interface for commands from the view model
    /// </summary>
    public interface ICommandSink
    {
        /// <summary>
        /// Check, if the command can by executed from the view model
        /// </summary>
        /// <param name="command">the command</param>
        /// <param name="parameter">command parameter</param>
        /// <param name="handled">return true, if you have handled the command request</param>
        bool CanExecuteCommand(ICommand command, object parameter, out bool handled);


        /// <summary>
        /// Execute the command
        /// </summary>
        /// <param name="command">the command</param>
        /// <param name="parameter">command parameter</param>
        /// <param name="handled">return true, if you have handled the command request</param>
        void ExecuteCommand(ICommand command, object parameter, out bool handled);
    }
}
