/*
 * Confirmation dialog bound to an AskDialogViewModel; DataContext is set before
 * InitializeComponent, and OK sets DialogResult to true, which closes the dialog.
 */
using System.Windows;

using BelneVel.KrcOnline.CellDefinitionEditor.ViewModel;

namespace BelneVel.KrcOnline.CellDefinitionEditor.View
{
    public partial class AskDialog
    {
        public AskDialog(AskDialogViewModel viewModel)
        {
            DataContext = viewModel;
            InitializeComponent();
        }

        private void OnOkClick(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }
    }
}
