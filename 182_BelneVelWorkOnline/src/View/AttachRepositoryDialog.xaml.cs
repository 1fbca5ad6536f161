namespace BelneVel.WorkOnline.View
{
    using System.ComponentModel;
    using System.Windows;

    using BelneVel.WorkOnline.ViewModel;

    public partial class AttachRepositoryDialog
    {
        public AttachRepositoryDialog(AttachRepositoryDialogViewModel viewModel)
        {
            this.InitializeComponent();
            viewModel.CloseRequest += this.OnCloseRequest;
            this.DataContext = viewModel;
        }

        /// <summary>
        /// DialogResult is true unless the view model cancelled the request. Invoke sets it and runs Close on
        /// the dialog's own thread, whichever thread raised the request.
        /// </summary>
        private void OnCloseRequest(object sender, CancelEventArgs e)
        {
            this.Dispatcher.Invoke(() =>
            {
                this.DialogResult = !e.Cancel;
                this.Close();
            });
        }

        private void OnDialogLoaded(object sender, RoutedEventArgs e)
        {
            // Focuses this button on load so keyboard confirmation acts on it.
            this.uploadChangesButton.Focus();
        }
    }
}
