/*
 * Code-behind for the controller page: a double-click on an item advances the wizard when the
 * filter allows Next.
 */
using System.Windows.Controls;
using System.Windows.Input;

namespace BelneVel.PartialProjectHandler.ExportWizard
{
    public partial class SelectControllersPage : UserControl
    {
        public SelectControllersPage()
        {
            InitializeComponent();
        }

        private void ItemDoubleClicked(object sender, MouseButtonEventArgs e)
        {
            // The DataContext is the model that SetPage assigns, and any other DataContext makes
            // the double-click do nothing.
            var viewModel = DataContext as PartialExporterModel;
            if (viewModel != null && viewModel.Filter.CanDoNext)
            {
                viewModel.Filter.NextPage();
            }
        }
    }
}
