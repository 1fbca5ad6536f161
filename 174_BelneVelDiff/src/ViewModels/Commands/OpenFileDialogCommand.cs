/*
 * Lets the user pick a file with the Win32 OpenFileDialog and loads the kinematic machines in it
 * into the selection view model. The selection view model supplies the dialog's filter, title and
 * start folder, and cancelling sets Cancel on the dialog view model. ProgressIsRunning is set
 * while the load runs, and CanExecute is false while it is set, which prevents a second load from
 * starting.
 */
using System.IO;
using BelneVel.Diff.DataContracts;
using Microsoft.Win32;

namespace BelneVel.Diff.ViewModels.Commands
{
    public class OpenFileDialogCommand : CommandBase
    {
        #region Constructor

        private readonly SelectionControlViewModel selectionControlViewModel;
        private readonly DiffDialogViewModel diffDialogViewModel;

        public OpenFileDialogCommand(
            SelectionControlViewModel selectionControlViewModel,
            DiffDialogViewModel diffDialogViewModel)
        {
            this.selectionControlViewModel = selectionControlViewModel;
            this.diffDialogViewModel = diffDialogViewModel;
        }
        #endregion

        #region Overrides of CommandBase

        public override bool CanExecute(object parameter)
        {
            return !diffDialogViewModel.ProgressIsRunning;
        }

        public override void Execute(object parameter)
        {
            // The command parameter must be a ProgressTypes value, or the cast throws.
            var progressType = (ProgressTypes)parameter;

            var openFileDialog = new OpenFileDialog
            {
                Filter = selectionControlViewModel.FileFilter,
                Title = selectionControlViewModel.FileDialogTitle
            };

            // The start folder is set only when DefaultPath names an existing directory; otherwise
            // the dialog picks its own.
            if (Directory.Exists(selectionControlViewModel.DefaultPath))
            {
                openFileDialog.InitialDirectory = selectionControlViewModel.DefaultPath;
            }
            if (openFileDialog.ShowDialog().Value == false)
            {
                diffDialogViewModel.Cancel = true;
                return;
            }

            selectionControlViewModel.SelectedFileName = openFileDialog.FileName;
            selectionControlViewModel.ShowErrorTextInListView = true;
            diffDialogViewModel.ProgressIsRunning = true;
            selectionControlViewModel.Items =
                selectionControlViewModel.GetKinematicMachines(selectionControlViewModel.SelectedFileName, progressType);
            diffDialogViewModel.ProgressIsRunning = false;
        }
        #endregion
    }
}
