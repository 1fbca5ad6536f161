/*
 * Code-behind for a file-creation dialog that receives its view model through the constructor and
 * keeps it both as DataContext and in a field. It closes with true on OK and false on Cancel, and
 * key presses other than arrow keys mark the view model as manually edited.
 */
using System.Windows;
using System.Windows.Input;
using BelneVel.Controls.DialogBase;
using BelneVel.WorkVisual.Trace.Config.ViewModel.Dialogs.CreateFileDialog;


namespace BelneVel.WorkVisual.Trace.Config.View.Dialogs
{
    public partial class CreateFileDialog : DialogBase
    {
        private readonly CreateFileDialogViewModel viewModel;


        public CreateFileDialog(CreateFileDialogViewModel createFileDialogViewModel)
        {
            InitializeComponent();
            this.DataContext = createFileDialogViewModel;
            this.viewModel = createFileDialogViewModel;
            // Gives the file name box the initial focus, so typing can start as soon as the dialog
            // opens.
            FocusManager.SetFocusedElement(this, this.FileNameTb);
        }

        private void CancelButtonClick(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
        }


        private void OkButtonClick(object sender, RoutedEventArgs e)
        {
            this.DialogResult = true;
        }

        private void OnPreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Left || e.Key == Key.Up || e.Key == Key.Right || e.Key == Key.Down)
            {
                return;
            }

            // Uses the stored field, so the flag goes to the constructor's view model even if
            // DataContext is replaced later; a null argument means the flag is never set.
            if (this.viewModel != null)
            {
                this.viewModel.IsManipulatedManually = true;
            }
        }
    }
}
