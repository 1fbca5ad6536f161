/*
 * Shows the text-only page that the export filter switches to after Finish.
 */
namespace BelneVel.SignalConnection.ImportExportWizards.IOConnections.Export
{
    using System.ComponentModel;
    using System.Windows.Forms;

    [ToolboxItem(false)]
    public partial class IOConnectionsExportSuccessPage : UserControl
    {
        public IOConnectionsExportSuccessPage()
        {
            InitializeComponent();
        }
    }
}
