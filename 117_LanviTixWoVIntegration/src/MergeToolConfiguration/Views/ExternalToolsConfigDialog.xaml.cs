/*
 * Code-behind for the configuration dialog. It binds the dialog to its view model and closes it
 * when the view model raises CloseRequest, setting DialogResult to the opposite of the event's
 * Cancel flag.
 */
using System.ComponentModel;
using LanviTix.WoVIntegration.MergeToolConfiguration.ViewModels;
using BelneVel.Controls.DialogBase;

namespace LanviTix.WoVIntegration.MergeToolConfiguration.Views
{
    public partial class ExternalToolsConfigDialog
    {
        public ExternalToolsConfigDialog(ExternalToolsConfigDialogViewModel viewModel)
        {
            this.InitializeComponent();

            this.DataContext = viewModel;
            viewModel.CloseRequest += this.OnViewModelCloseRequest;
        }

        private void OnViewModelCloseRequest(object sender, CancelEventArgs e)
        {
            this.DialogResult = !e.Cancel;
            this.Close();
        }
    }
}
