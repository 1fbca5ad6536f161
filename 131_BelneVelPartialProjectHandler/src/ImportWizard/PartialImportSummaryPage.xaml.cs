/*
 * Code-behind of the import wizard page PartialImportSummaryPage; its constructor only loads the
 * XAML layout.
 */
using System.Windows.Controls;

namespace BelneVel.PartialProjectHandler.ImportWizard
{
    public partial class PartialImportSummaryPage : UserControl
    {
        public PartialImportSummaryPage()
        {
            InitializeComponent();
        }
    }
}
