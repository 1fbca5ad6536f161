using System.Windows;
using System.Windows.Input;
using JetBrains.Annotations;
using BelneVel.AtomsServices.FileInfoProvider;

namespace BelneVel.PriviVik.Commands
{
    /// <summary>
    ///     Command to copy kop information to the clipboard
    /// </summary>
    [UsedImplicitly]
    public class CopyClipboardCommand : ICommand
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

            // Missing information or empty text makes the command do nothing, so it cannot put an
            // empty string on the clipboard.
            if (string.IsNullOrEmpty(kopInformation?.ClipboardText))
            {
                return;
            }

            // Unicode text format keeps non-ASCII resource strings intact when pasted.
            Clipboard.SetData(DataFormats.UnicodeText, kopInformation.ClipboardText);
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
            // Linking CanExecuteChanged to RequerySuggested re-evaluates this check once the
            // loading information is replaced by the full result.
            return !string.IsNullOrEmpty((parameter as IInformation)?.ClipboardText);
        }

        #endregion
    }
}
