/*
 * A wizard page that shows the chosen description files in a read-only box and opens a
 * multi-select file dialog. The dialog's filter comes from the configured device descriptions.
 * When the user confirms, the folder of the files and their bare names are written into the owning
 * filter. The box is then refilled from the filter, so it always shows what the filter holds.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace BelneVel.SignalConnection.ImportExportWizards.DeviceDescriptionImport {
  /// <summary>
  /// Page that selects the device description files to import; the selection goes straight into
  /// the filter (folder and file names), whose setter raises StateChanged.
  /// </summary>
  internal class OpenFileControl : UserControl {
    private readonly DeviceDescriptionImportFilter owner;
    private readonly TextBox fileNamesTextBox;
    private readonly Button browseButton;

    public OpenFileControl(DeviceDescriptionImportFilter owner) {
      this.owner = owner;
      var label = new Label { Text = owner.GetResourceText("ImportExportWizards.SelectDeviceDescriptionFiles"), Dock = DockStyle.Top, AutoSize = true };
      fileNamesTextBox = new TextBox { ReadOnly = true, Dock = DockStyle.Top };
      browseButton = new Button { Text = "...", Dock = DockStyle.Top };
      browseButton.Click += BrowseButtonClick;
      Controls.Add(browseButton);
      Controls.Add(fileNamesTextBox);
      Controls.Add(label);
      ShowSelection();
    }

    /// <summary>
    /// The file dialog's filter: every configured file pattern of each description format.
    /// </summary>
    internal string GetFileFilter() {
      var descriptions = owner.Configuration?.DeviceDescriptions;
      if (descriptions == null || descriptions.Length == 0) {
        return "*.*|*.*";
      }
      // A description with Format "X" and patterns "*.a" and "*.b" gives "X (*.a;*.b)|*.a;*.b",
      // and the entries are joined with "|". A null Format falls back to Fieldbus. Descriptions
      // without patterns are skipped, so if none has one the filter is empty.
      return string.Join("|", descriptions.Where(d => d.FilePattern != null)
        .Select(d => string.Format("{0} ({1})|{1}", d.Format ?? d.Fieldbus, string.Join(";", d.FilePattern))));
    }

    private void BrowseButtonClick(object sender, EventArgs e) {
      using (var dialog = new OpenFileDialog { Multiselect = true, Filter = GetFileFilter(), InitialDirectory = owner.DeviceDescriptionsFolder ?? string.Empty }) {
        if (dialog.ShowDialog(this) == DialogResult.OK && dialog.FileNames.Length != 0) {
          // The folder is taken from the first file only; a multi-select OpenFileDialog returns
          // files from one folder, so storing bare names is enough.
          owner.DeviceDescriptionsFolder = Path.GetDirectoryName(dialog.FileNames[0]);
          owner.FileNames = dialog.FileNames.Select(Path.GetFileName).ToArray();
        }
      }
      // This also runs after Cancel and shows the unchanged selection again.
      ShowSelection();
    }

    private void ShowSelection() {
      fileNamesTextBox.Text = owner.FileNames == null ? string.Empty : string.Join("; ", owner.FileNames);
    }
  }
}
