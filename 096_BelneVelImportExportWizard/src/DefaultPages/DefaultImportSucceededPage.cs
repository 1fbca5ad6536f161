using System.Windows.Forms;

namespace BelneVel.ImportExportWizard.DefaultPages
{
    /// <summary>
    /// Last page of an import filter's wizard after Finish: tells the user that the import succeeded.
    /// </summary>
    public class DefaultImportSucceededPage : UserControl
    {
        public DefaultImportSucceededPage()
        {
            this.Dock = DockStyle.Fill;
            this.Controls.Add(new Label { Dock = DockStyle.Fill, Text = "The import has been completed successfully." });
        }

    }
}
