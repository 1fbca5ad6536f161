/*
 * Collects a trimmed catalog name and a CatalogMode during a modal ShowDialog; the caller reads
 * CatalogName and Mode after an OK result. The OK button stays disabled until the name box holds
 * something other than whitespace, and Enter and Escape map to OK and Cancel.
 */
using System;
using System.Windows.Forms;
using Syritia.ObjectStore.Model;

namespace Syritia.ObjectStoreUI.Controls
{
    /// <summary>
    /// Asks for the name and versioning mode of a new catalog.
    /// </summary>
    internal class NewCatalogForm : Form
    {
        private readonly TextBox nameBox = new TextBox { Dock = DockStyle.Top };
        private readonly ComboBox modeBox = new ComboBox { Dock = DockStyle.Top, DropDownStyle = ComboBoxStyle.DropDownList };

        public NewCatalogForm()
        {
            this.Text = "New Catalog";
            this.Size = new System.Drawing.Size(350, 160);
            this.modeBox.Items.AddRange(new object[] { CatalogMode.VersioningOn, CatalogMode.VersioningOff });
            this.modeBox.SelectedIndex = 0;
            FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, AutoSize = true };
            Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK };
            // Re-evaluated on every edit: "  " keeps OK disabled, while " A" enables it.
            this.nameBox.TextChanged += (s, e) => ok.Enabled = this.nameBox.Text.Trim().Length > 0;
            ok.Enabled = false;
            buttons.Controls.AddRange(new Control[] { cancel, ok });
            this.Controls.Add(this.modeBox);
            // Docking starts from the last-added control, so the buttons take the bottom, the name
            // box the top, and the mode list sits just under it.
            this.Controls.Add(this.nameBox);
            this.Controls.Add(buttons);
            this.AcceptButton = ok;
            this.CancelButton = cancel;
        }

        public string CatalogName
        {
            // Surrounding whitespace is removed, so "  Parts " is returned as "Parts".
            get { return this.nameBox.Text.Trim(); }
        }

        public CatalogMode Mode
        {
            // The cast holds because the list accepts no typed text and index 0 is preselected, so
            // the selection is always one of the two modes added above.
            get { return (CatalogMode)this.modeBox.SelectedItem; }
        }
    }
}
