using System.Collections.Generic;
using System.Windows.Forms;

namespace BelneVel.SignalConnection.ImportExportWizards.DeviceDescriptionImport {
  /// <summary>
  /// Page that lists the files the selected descriptions reference but that are missing; a
  /// required one stops the wizard (the filter's CanDoNext).
  /// </summary>
  internal class MissingFilesControl : UserControl {
    public MissingFilesControl(DeviceDescriptionImportFilter owner, IEnumerable<ReferencedFile> missingFiles) {
      var grid = new DataGridView { Dock = DockStyle.Fill, ReadOnly = true, AllowUserToAddRows = false, RowHeadersVisible = false };
      grid.Columns.Add(new DataGridViewTextBoxColumn { HeaderText = owner.GetResourceText("ImportExportWizards.MissingFile"), AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill });
      grid.Columns.Add(new DataGridViewCheckBoxColumn { HeaderText = owner.GetResourceText("ImportExportWizards.Required") });
      foreach (ReferencedFile file in missingFiles) {
        grid.Rows.Add(file.File, file.Required);
      }
      Controls.Add(grid);
      Controls.Add(new Label { Text = owner.GetResourceText("ImportExportWizards.MissingFiles"), Dock = DockStyle.Top, AutoSize = true });
    }
  }
}
