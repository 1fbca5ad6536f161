using System.Windows.Forms;

namespace BelneVel.ImportExportWizard.DefaultPages
{
    /// <summary>
    /// Last page of an import filter's wizard after Finish: tells the user that the import failed.
    /// </summary>
    public class DefaultImportFailedPage : UserControl
    {
        public DefaultImportFailedPage()
        {
            this.Dock = DockStyle.Fill;
            this.Controls.Add(new Label { Dock = DockStyle.Fill, Text = "The import failed. Nothing has been imported." });
        }

    }
}
