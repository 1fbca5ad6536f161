using System.Drawing;
using System.Windows.Forms;

namespace Syritia.AIF
{
    /// <summary>
    /// Asks whether a DTM of the catalog is added as child of the selected node or as its sibling, when both are
    /// possible.
    /// </summary>
    public class ChildOrSiblingDialog : Form
    {
        private readonly RadioButton childButton;

        /// <summary>
        /// Initializes the dialog with "child" chosen.
        /// </summary>
        public ChildOrSiblingDialog()
        {
            Text = "Add device";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;
            ClientSize = new Size(300, 130);

            Label label = new Label();
            label.AutoSize = true;
            label.Location = new Point(12, 12);
            label.Text = "Add the device to the selected node as:";

            childButton = new RadioButton();
            childButton.AutoSize = true;
            childButton.Location = new Point(24, 38);
            childButton.Text = "Child";
            childButton.Checked = true;

            RadioButton siblingButton = new RadioButton();
            siblingButton.AutoSize = true;
            siblingButton.Location = new Point(24, 62);
            siblingButton.Text = "Sibling";

            Button ok = new Button();
            ok.Text = "OK";
            ok.DialogResult = DialogResult.OK;
            ok.Location = new Point(213, 95);

            Controls.Add(label);
            Controls.Add(childButton);
            Controls.Add(siblingButton);
            Controls.Add(ok);
            AcceptButton = ok;
        }

        /// <summary>
        /// Gets or sets whether the DTM is added as child: chosen and confirmed with OK (else it is added as sibling
        /// after the selected node).
        /// </summary>
        public bool AddAsChild
        {
            get { return DialogResult == DialogResult.OK && childButton.Checked; }
            set { childButton.Checked = value; }
        }
    }
}
