/*
 * Code-behind for a dialog that shows the given view model as its DataContext and offers a single
 * way out, a close handler that ends it with DialogResult true.
 */
using System.Windows;
using BelneVel.Controls.DialogBase;
using BelneVel.WorkVisual.Trace.Config.ViewModel.Dialogs.ServiceNotRespondingDialog;


namespace BelneVel.WorkVisual.Trace.Config.View.Dialogs
{
    public partial class ServiceNotRespondingDialog : DialogBase
    {
        public ServiceNotRespondingDialog(ServiceNotRespondingDialogViewModel viewModel)
        {
            InitializeComponent();
            this.DataContext = viewModel;
        }

        /// <summary>
        /// Returns true even though this only dismisses the notice, so the result carries no
        /// choice.
        /// </summary>
        private void CloseDialog(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }
    }
}
