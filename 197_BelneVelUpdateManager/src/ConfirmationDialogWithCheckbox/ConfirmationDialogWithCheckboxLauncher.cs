using BelneVel.AFApplicationCore;
using BelneVel.Controls.MessageBox;

namespace BelneVel.UpdateManager.ConfirmationDialogWithCheckbox
{
    /// <summary>
    /// Represents a confirmation dialog with checkbox.
    /// </summary>
    public class ConfirmationDialogWithCheckboxLauncher : IConfirmationDialogWithCheckboxLauncher, BelneVel.Controls.ConfirmationDialogWithCheckBox.IConfirmationDialogWithCheckboxLauncher
    {
        /// <summary>
        /// Shows a dialog where the user can confirm or deny with an optional checkbox.
        /// </summary>
        /// <param name="caption">The window caption.</param>
        /// <param name="messageText">The message text.</param>
        /// <param name="checkboxText">The text of an optional checkbox.</param>
        /// <param name="isCheckboxChecked">Returns whether the checkbox is checked.</param>
        public LandaliaMessageBoxResult Show(string caption, string messageText, string checkboxText, out bool isCheckboxChecked)
        {
            // The view model starts with Result Cancel, so closing the window without clicking a
            // button reports Cancel.
            var viewModel = new ConfirmationDialogWithCheckboxViewModel(caption, messageText, checkboxText);
            var dialog = new ConfirmationDialogWithCheckbox { DataContext = viewModel };
            // The dialog is shown modally; the view model is read only after it has closed.
            TheApplication.ShowWpfDialog(dialog);

            // The checkbox state is returned whatever button was pressed, including Cancel.
            isCheckboxChecked = viewModel.IsCheckboxChecked;
            return (LandaliaMessageBoxResult)viewModel.Result;
        }
    }
}
