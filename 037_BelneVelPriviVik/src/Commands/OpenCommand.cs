using System.Diagnostics;
using System.Windows;
using System.Windows.Input;
using JetBrains.Annotations;
using BelneVel.AtomsServices.FileInfoProvider;
using BelneVel.PriviVik.Components;

namespace BelneVel.PriviVik.Commands
{
    /// <summary>
    ///     Command to open the loaded file
    /// </summary>
    [UsedImplicitly]
    public class OpenCommand : ICommand
    {
        #region Public Events

        /// <summary>
        /// Occurs when changes occur that affect whether the command should execute.
        /// </summary>
        public event System.EventHandler CanExecuteChanged
        {
            add
            {
                CommandManager.RequerySuggested += value;
            }

            remove
            {
                CommandManager.RequerySuggested -= value;
            }
        }

        #endregion

        #region Public Methods and Operators

        /// <summary>
        /// Defines the method to be called when the command is invoked.
        /// </summary>
        /// <param name="parameter">Data used by the command. If the command does not require data to be passed, this object can be set to null.</param>
        public void Execute(object parameter)
        {
            var kopInformation = parameter as IInformation;
            if (kopInformation == null)
            {   
                return;
            }

            // The file is opened with its registered handler, and this viewer then exits.
            Process.Start(kopInformation.FileInfo.FullName);
            Application.Current.Shutdown();
        }

        /// <summary>
        /// Defines the method that determines whether the command can execute in its current state.
        /// </summary>
        /// <param name="parameter">Data used by the command. If the command does not require data to be passed, this object can be set to null.</param>
        /// <returns>
        /// True if this command can be executed; otherwise, false.
        /// </returns>
        public bool CanExecute(object parameter)
        {
            var kopInformation = parameter as IInformation;
            // Enabled only when the registry has an open command registered for this file type.
            return kopInformation != null && RegistryManager.HasOpenCommand(kopInformation);
        }

        #endregion
    }
}
