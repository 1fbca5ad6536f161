namespace BelneVel.KrcOnline.UI.Cards
{
    using System;
    using System.Windows.Forms;
    using BelneVel.Online;

    /// <summary>
    /// Dialog for the name and description of a cell. The cell given is not changed; OK gives a
    /// copy with the entered values in <see cref="CellDescription"/>.
    /// </summary>
    public class CellPropertiesForm : Form
    {
        private readonly CellDescription original;
        private readonly TextBox nameTextBox;
        private readonly TextBox descriptionTextBox;

        public CellPropertiesForm(CellDescription cellDescription)
        {
            this.original = cellDescription;
            this.CellDescription = cellDescription;
            this.Text = cellDescription.Name;
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.StartPosition = FormStartPosition.CenterParent;
            this.MinimizeBox = this.MaximizeBox = false;
            this.ClientSize = new System.Drawing.Size(320, 130);

            this.nameTextBox = new TextBox { Left = 10, Top = 10, Width = 300, Text = cellDescription.Name };
            this.descriptionTextBox = new TextBox { Left = 10, Top = 40, Width = 300, Text = cellDescription.Description };
            var ok = new Button { Text = "OK", Left = 150, Top = 90, DialogResult = DialogResult.OK };
            var cancel = new Button { Text = "Cancel", Left = 235, Top = 90, DialogResult = DialogResult.Cancel };
            this.Controls.AddRange(new Control[] { this.nameTextBox, this.descriptionTextBox, ok, cancel });
            this.AcceptButton = ok;
            this.CancelButton = cancel;
            this.nameTextBox.TextChanged += (sender, e) => ok.Enabled = this.nameTextBox.Text.Trim().Length > 0;
        }

        /// <summary>Gets the cell with the entered name and description (after OK).</summary>
        public CellDescription CellDescription { get; private set; }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            if (this.DialogResult == DialogResult.OK)
            {
                this.CellDescription = new CellDescription(this.original.Id, this.nameTextBox.Text.Trim(), this.descriptionTextBox.Text);
            }

            base.OnFormClosing(e);
        }
    }
}
