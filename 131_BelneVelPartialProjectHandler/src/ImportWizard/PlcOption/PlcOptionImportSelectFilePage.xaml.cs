/*
 * Code-behind of the PLC option import page PlcOptionImportSelectFilePage; its constructor only
 * loads the XAML layout.
 */
using System.Windows.Controls;

namespace BelneVel.PartialProjectHandler.ImportWizard.PlcOption
{
    public partial class PlcOptionImportSelectFilePage : UserControl
    {
        public PlcOptionImportSelectFilePage()
        {
            InitializeComponent();
        }
    }
}
