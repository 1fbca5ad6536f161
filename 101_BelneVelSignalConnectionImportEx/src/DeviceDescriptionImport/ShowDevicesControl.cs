using System.Collections.Generic;
using System.Windows.Forms;

namespace BelneVel.SignalConnection.ImportExportWizards.DeviceDescriptionImport {
  /// <summary>
  /// UserControl that shows available devices in a device list
  /// </summary>
  internal class ShowDevicesControl : UserControl {
    private readonly Label label;
    private readonly DataGridView grid;
    private readonly DeviceDescriptionImportFilter Owner;

    ShowDevicesControl() { }

    /// <summary>
    /// Columns 0 to 2 are vendor, device and revision; the fill loop and UpdateGridColumnsWidths
    /// both depend on that order.
    /// </summary>
    public ShowDevicesControl(DeviceDescriptionImportFilter owner, string title, IEnumerable<Device> devices) {
      Owner = owner;
      SuspendLayout();

      // Width and Height are still the control's defaults here, so both children start sized to
      // that and then follow the parent through their Anchor settings.
      label =
        new Label {
          Left = 8, Top = 8, Width = Width - 16, Height = 20,
          Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right,
          Text = title
        };
      grid =
        new DataGridView {
          Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right,
          Left = label.Left,
          Top = label.Bottom + 8,
          Width = label.Width,
          Height = Height - label.Bottom - 8,
          AllowUserToAddRows = false,
          AllowUserToDeleteRows = false,
          AllowUserToOrderColumns = true,
          AllowUserToResizeColumns = true,
          AllowUserToResizeRows = false,
          RowHeadersVisible = false,
          ReadOnly = true
        };

      grid.Columns.Add(new DataGridViewTextBoxColumn { HeaderText = owner.GetResourceText("ImportExportWizards.Vendor") });
      grid.Columns.Add(new DataGridViewTextBoxColumn { HeaderText = owner.GetResourceText("ImportExportWizards.Device") });
      grid.Columns.Add(new DataGridViewTextBoxColumn { HeaderText = owner.GetResourceText("ImportExportWizards.Revision") });

      foreach(var device in devices) {
        // Rows.Add returns the new row's index, which is then used to fetch that row.
        var row = grid.Rows[grid.Rows.Add()];
        row.Cells[0].Value = device.Vendor;
        row.Cells[1].Value = device.Name;
        row.Cells[2].Value = device.Version;
      }
      // Hooked up after the rows are filled so the first resize measures the real cell contents.
      grid.SizeChanged += UpdateGridColumnsWidths;

      Controls.Add(label);
      Controls.Add(grid);
      ResumeLayout(true);
    }

    /// <summary>
    /// Sizes every column except the last to its contents and gives the last column the width that
    /// is left. With a 400 pixel grid and columns 120 and 80 wide, the last gets 400 - 202 - 1 =
    /// 197, and never less than its minimum width on a narrow grid.
    /// </summary>
    void UpdateGridColumnsWidths(object sender, System.EventArgs e) {
      int totalWidth = 0;
      int i = 0;
      for(i = 0; i < grid.Columns.Count - 1; i++) {
        var column = grid.Columns[i];
        var width = column.GetPreferredWidth(DataGridViewAutoSizeColumnMode.AllCells, true);
        column.Width = width;
        totalWidth += width + 1;
      }
      grid.Columns[i].Width = System.Math.Max(grid.Columns[i].MinimumWidth, grid.Width - totalWidth - 1);
    }
  }
}
