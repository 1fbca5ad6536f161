using System.Drawing;
using System.Windows.Forms;

namespace BelneVel.SignalConnection.ImportExportWizards.DeviceDescriptionImport {
  /// <summary>
  /// Last page: tells that the files are installed and, once the DTM catalog update ends, how it
  /// ended (ChangeMessage).
  /// </summary>
  internal class FinishControl : UserControl {
    private readonly Label messageLabel;
    private readonly PictureBox iconBox;

    public FinishControl(DeviceDescriptionImportFilter owner) {
      iconBox = new PictureBox { Dock = DockStyle.Left, SizeMode = PictureBoxSizeMode.AutoSize, Visible = false };
      messageLabel = new Label { Dock = DockStyle.Fill, Text = owner.GetResourceText("ImportExportWizards.UpdatingCatalog") };
      Controls.Add(messageLabel);
      Controls.Add(iconBox);
    }

    /// <summary>
    /// The text shown on the page.
    /// </summary>
    internal string Message => messageLabel.Text;

    /// <summary>
    /// Shows <paramref name="message"/>, with <paramref name="icon"/> before it when one is given.
    /// </summary>
    internal void ChangeMessage(string message, Bitmap icon) {
      messageLabel.Text = message;
      iconBox.Image = icon;
      iconBox.Visible = icon != null;
    }
  }
}
