/*
 * Builds a page in code: a label above a row that holds the path text box and a browse button.
 * Typed and browsed changes both go through the text box, whose TextChanged raises
 * TargetFileChanged. TargetFile always returns the box's current text, which starts as a bare file
 * name with no folder.
 */
namespace BelneVel.RuntimeTools.DeviceDescriptionExport
{
    using System;
    using System.Windows.Forms;

    /// <summary>
    /// The page of the device description export: the target zip file, typed or chosen with a save dialog.
    /// </summary>
    public class DeviceDescriptionExportPage : UserControl
    {
        private readonly TextBox targetFileTextBox;

        public DeviceDescriptionExportPage()
        {
            var label = new Label { Text = "Target file:", AutoSize = true, Dock = DockStyle.Top };
            this.targetFileTextBox = new TextBox { Dock = DockStyle.Fill, Text = "DeviceDescriptions.zip" };
            var browseButton = new Button { Text = "...", Dock = DockStyle.Right, Width = 30 };
            var row = new Panel { Dock = DockStyle.Top, Height = 24 };
            // In the row the browse button is added last, so it docks to the right first and the
            // text box fills the rest; the label, added after the row, docks at the very top with
            // the row below it.
            row.Controls.Add(this.targetFileTextBox);
            row.Controls.Add(browseButton);
            this.Controls.Add(row);
            this.Controls.Add(label);

            this.targetFileTextBox.TextChanged += (sender, e) => this.TargetFileChanged?.Invoke(this, EventArgs.Empty);
            browseButton.Click += this.OnBrowse;
        }

        public event EventHandler TargetFileChanged;

        public string TargetFile => this.targetFileTextBox.Text;

        private void OnBrowse(object sender, EventArgs e)
        {
            // The dialog opens on the current text, and a cancelled dialog leaves the text
            // unchanged.
            using (var dialog = new SaveFileDialog { FileName = this.TargetFile, Title = "Device Description Export", Filter = "Zip File (*.zip)|*.zip" })
            {
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    this.targetFileTextBox.Text = dialog.FileName;
                }
            }
        }
    }
}
