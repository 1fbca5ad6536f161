/*
 * Builds a resizable text window in code: a monospace text box filling the window above a row of
 * buttons aligned to the right. Without an apply function the box is read-only and only Close is
 * shown. With one, an Apply button passes the current text to it and reports the boolean result in
 * a message box, and the window stays open. Callers can read EditedText after the dialog has
 * closed.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace BelneVel.RuntimeTools.Common
{
    /// <summary>
    /// A window showing one text (a DTM's XML parameters, function block data ...). With an apply
    /// function the text can be edited and applied; the function says whether the text was taken.
    /// </summary>
    internal class XmlTextForm : Form
    {
        private readonly TextBox textBox;
        private readonly Func<string, bool> apply;

        public XmlTextForm(string title, string text, Func<string, bool> apply)
        {
            this.apply = apply;
            this.Text = title;
            this.Size = new Size(800, 600);
            this.StartPosition = FormStartPosition.CenterParent;

            // Word wrap is off and both scroll bars are on, so long XML lines stay whole; ReadOnly
            // follows apply, so a text that cannot be applied cannot be typed into. A null text is
            // shown as empty.
            this.textBox = new TextBox
            {
                Multiline = true,
                ScrollBars = ScrollBars.Both,
                WordWrap = false,
                Dock = DockStyle.Fill,
                Font = new Font(FontFamily.GenericMonospace, 9f),
                ReadOnly = apply == null,
                Text = text ?? string.Empty
            };

            // With RightToLeft flow, the first button added (Close) sits at the right edge and
            // Apply lands to its left.
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 34 };
            var closeButton = new Button { Text = "Close", DialogResult = DialogResult.Cancel };
            buttons.Controls.Add(closeButton);
            if (apply != null)
            {
                var applyButton = new Button { Text = "Apply" };
                applyButton.Click += this.OnApply;
                buttons.Controls.Add(applyButton);
            }

            // Close carries DialogResult.Cancel and is the CancelButton, so both clicking it and
            // pressing Escape end the dialog with Cancel.
            this.CancelButton = closeButton;
            // The fill text box is added before the bottom panel; docking lays out the control
            // added last first, so the panel takes the bottom strip and the text box fills what is
            // left.
            this.Controls.Add(this.textBox);
            this.Controls.Add(buttons);
        }

        /// <summary>The text as shown (and edited).</summary>
        public string EditedText => this.textBox.Text;

        private void OnApply(object sender, EventArgs e)
        {
            // Apply never closes the window; when the function returns false, the edited text
            // stays in the box so the user can correct it and try again.
            if (this.apply(this.textBox.Text))
            {
                MessageBox.Show(this, "The text was applied.", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            else
            {
                MessageBox.Show(this, "The DTM did not accept the text.", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }
    }
}
