/*
 * Shows a title and a hint label set from resources; beyond building its controls it has no logic.
 */
namespace BelneVel.SignalConnection.ImportExportWizards.MpProjectImport
{
    using System.ComponentModel;
    using System.Windows.Forms;

    [ToolboxItem(false)]
    public partial class MpProjectImportSuccessPage : UserControl
    {
        public MpProjectImportSuccessPage()
        {
            this.InitializeComponent();
        }
    }
}
