namespace BelneVel.SignalConnection.ImportExportWizards.IOConnections.Import
{
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// Shown when the import reported errors; the errors themselves go to the message window.
    /// </summary>
    [ToolboxItem(false)]
    public class IOConnectionsImportErrorPage : UserControl
    {
        private readonly PictureBox iconBox;

        public IOConnectionsImportErrorPage()
        {
            this.iconBox = new PictureBox { Dock = DockStyle.Left, SizeMode = PictureBoxSizeMode.AutoSize };
            this.Controls.Add(new Label { Dock = DockStyle.Fill, Text = "The I/O connections were imported with errors. See the message window." });
            this.Controls.Add(this.iconBox);
        }

        /// <summary>
        /// The icon before the text.
        /// </summary>
        public Bitmap Icon
        {
            get { return this.iconBox.Image as Bitmap; }
            set { this.iconBox.Image = value; }
        }
    }
}
