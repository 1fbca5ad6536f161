/*
 * Code-behind of the export wizard page SelectExportLocationPage; its constructor only loads the
 * XAML layout.
 */
using System.Windows.Controls;

namespace BelneVel.PartialProjectHandler.ExportWizard
{
    public partial class SelectExportLocationPage : UserControl
    {
        public SelectExportLocationPage()
        {
            InitializeComponent();
        }
    }
}
