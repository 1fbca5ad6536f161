/*
 * Code-behind of the PLC option import page PlcOptionImportSelectOptionPage; its constructor only
 * loads the XAML layout.
 */
using System.Windows.Controls;

namespace BelneVel.PartialProjectHandler.ImportWizard.PlcOption
{
    public partial class PlcOptionImportSelectOptionPage : UserControl
    {
        public PlcOptionImportSelectOptionPage()
        {
            InitializeComponent();
        }
    }
}
