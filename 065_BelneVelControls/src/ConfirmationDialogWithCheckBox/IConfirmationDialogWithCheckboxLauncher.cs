using BelneVel.Controls.MessageBox;


namespace BelneVel.Controls.ConfirmationDialogWithCheckBox
{
    /// <summary>
    /// Returns the button result and reports the checkbox state through the out parameter.
    /// </summary>
    public interface IConfirmationDialogWithCheckboxLauncher
    {
        /// <summary>
        /// Shows a yes/no confirmation dialog box with a checkbox.
        /// </summary>
        /// <param name="caption">Window title</param>
        /// <param name="messageText">message text</param>
        /// <param name="checkboxText">text to be displayed next to the checkbox</param>
        /// <param name="isCheckboxChecked">reflects state of the checkbox</param>
        LandaliaMessageBoxResult Show(string caption, string messageText, string checkboxText, out bool isCheckboxChecked);
    }
}
