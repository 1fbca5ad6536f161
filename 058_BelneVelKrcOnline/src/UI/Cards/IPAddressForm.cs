namespace BelneVel.KrcOnline.UI.Cards
{
    using System.Net;
    using System.Windows.Forms;

    /// <summary>
    /// Dialog asking for the IP address of a controller to look for; OK is enabled only for a
    /// valid address.
    /// </summary>
    public class IPAddressForm : Form
    {
        private readonly TextBox addressTextBox;

        public IPAddressForm()
        {
            this.Text = "IP";
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.StartPosition = FormStartPosition.CenterParent;
            this.MinimizeBox = this.MaximizeBox = false;
            this.ClientSize = new System.Drawing.Size(260, 80);

            this.addressTextBox = new TextBox { Left = 10, Top = 10, Width = 240 };
            var ok = new Button { Text = "OK", Left = 90, Top = 45, DialogResult = DialogResult.OK, Enabled = false };
            var cancel = new Button { Text = "Cancel", Left = 175, Top = 45, DialogResult = DialogResult.Cancel };
            this.Controls.AddRange(new Control[] { this.addressTextBox, ok, cancel });
            this.AcceptButton = ok;
            this.CancelButton = cancel;
            this.addressTextBox.TextChanged += (sender, e) => ok.Enabled = IPAddress.TryParse(this.addressTextBox.Text.Trim(), out _);
        }

        /// <summary>Gets the address entered.</summary>
        public IPAddress IPAddress => IPAddress.TryParse(this.addressTextBox.Text.Trim(), out var address) ? address : IPAddress.None;
    }
}
