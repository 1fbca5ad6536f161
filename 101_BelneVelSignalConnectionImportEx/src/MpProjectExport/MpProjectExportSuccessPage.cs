/*
 * Holds the designer-built page that the export wizard shows after a successful export.
 */
namespace BelneVel.SignalConnection.ImportExportWizards.MpProjectExport
{
    public partial class MpProjectExportSuccessPage : VerifiableUserControl
    {
        public MpProjectExportSuccessPage()
        {
            InitializeComponent();
        }
    }
}
