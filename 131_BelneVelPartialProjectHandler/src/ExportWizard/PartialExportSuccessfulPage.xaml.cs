/*
 * Code-behind of the export wizard page PartialExportSuccessfulPage; its constructor only loads
 * the XAML layout.
 */
using System.Windows.Controls;

namespace BelneVel.PartialProjectHandler.ExportWizard
{
    public partial class PartialExportSuccessfulPage : UserControl
    {
        public PartialExportSuccessfulPage()
        {
            InitializeComponent();
        }
    }
}
