/*
 * Shows a confirmation box with an optional caption and a checkbox, returning the result and the
 * checkbox state.
 */
using BelneVel.Controls.MessageBox;
using JetBrains.Annotations;

namespace BelneVel.UpdateManager.ConfirmationDialogWithCheckbox
{
    public interface IConfirmationDialogWithCheckboxLauncher
    {
        LandaliaMessageBoxResult Show([CanBeNull] string caption, [NotNull] string messageText,
            [NotNull] string checkboxText, out bool isCheckboxChecked);
    }
}
