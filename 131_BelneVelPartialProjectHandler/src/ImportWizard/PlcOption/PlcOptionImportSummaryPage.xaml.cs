/*
 * Code-behind of the PLC option import page PlcOptionImportSummaryPage; its constructor only loads
 * the XAML layout.
 */
using System.Windows.Controls;

namespace BelneVel.PartialProjectHandler.ImportWizard.PlcOption
{
    public partial class PlcOptionImportSummaryPage : UserControl
    {
        public PlcOptionImportSummaryPage()
        {
            InitializeComponent();
        }
    }
}
