namespace BelneVel.WorkVisual.Trace.Config.ViewModel.Dialogs.CreateFileDialog
{
    using DataContracts.Enums;
    using BelneVel.AFApplicationCore;

    using View.Dialogs;

    /// <summary>
    /// Launches the create file dialog.
    /// </summary>
    public class CreateFileDialogLauncher : ICreateFileDialogLauncher
    {
        /// <summary>
        /// Shows a modal dialog.
        /// </summary>
        /// <param name="createFileDialogVm">The model the dialog binds to.</param>
        /// <returns>The result of the dialog.</returns>
        public DialogResult ShowDialog(CreateFileDialogViewModel createFileDialogVm)
        {
            // This dialog gets its view model through its constructor rather than through
            // DataContext.
            var dialog = new CreateFileDialog(createFileDialogVm);
            TheApplication.ShowWpfDialog(dialog);

            // Set by the dialog's commands while it was open.
            return createFileDialogVm.DialogResult;
        }
    }
}
