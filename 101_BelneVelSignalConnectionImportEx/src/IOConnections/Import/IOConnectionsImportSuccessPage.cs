/*
 * Shows the text-only closing page of the import wizard.
 */
namespace BelneVel.SignalConnection.ImportExportWizards.IOConnections.Import
{
    using System.ComponentModel;
    using System.Windows.Forms;

    [ToolboxItem(false)]
    public partial class IOConnectionsImportSuccessPage : UserControl
    {
        public IOConnectionsImportSuccessPage()
        {
            InitializeComponent();
        }
    }
}
