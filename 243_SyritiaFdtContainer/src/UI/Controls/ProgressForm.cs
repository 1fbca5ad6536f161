using System;
using System.Drawing;
using System.Windows.Forms;
using Syritia.Fdt.Container;

namespace Syritia.Fdt.UI.Controls
{
    /// <summary>
    /// A small window showing how far a long FDT operation (catalog update, TCI project update) has come.
    /// </summary>
    public class ProgressForm : Form
    {
        private readonly Label textLabel;
        private readonly Label nodeLabel;
        private readonly ProgressBar progressBar;
        private ISyritiaFdtContainer container;

        public ProgressForm()
        {
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.ShowInTaskbar = false;
            this.ControlBox = false;
            this.ClientSize = new Size(400, 90);
            this.textLabel = new Label { Location = new Point(10, 8), Size = new Size(380, 18) };
            this.nodeLabel = new Label { Location = new Point(10, 30), Size = new Size(380, 18) };
            this.progressBar = new ProgressBar { Location = new Point(10, 56), Size = new Size(380, 22), Minimum = 0, Maximum = 100 };
            this.Controls.Add(this.textLabel);
            this.Controls.Add(this.nodeLabel);
            this.Controls.Add(this.progressBar);
        }

        /// <summary>
        /// The progress last shown (0..100).
        /// </summary>
        public int Percent
        {
            get { return this.progressBar.Value; }
        }

        /// <summary>
        /// Follows the progress the container reports (e.g. of a catalog update).
        /// </summary>
        public void Initialize(ISyritiaFdtContainer syritiaFdtContainer)
        {
            if (this.container != null)
            {
                this.container.ProgressChanged -= this.Container_ProgressChanged;
            }

            this.container = syritiaFdtContainer;
            if (this.container != null)
            {
                this.container.ProgressChanged += this.Container_ProgressChanged;
            }
        }

        /// <summary>
        /// Shows the window with <paramref name="title"/>, what is done and on which node, at <paramref name="percent"/>.
        /// </summary>
        public void UpdateProgress(string title, string text, string nodeName, int percent)
        {
            this.Text = title;
            this.textLabel.Text = text;
            this.nodeLabel.Text = nodeName;
            this.progressBar.Value = Math.Max(this.progressBar.Minimum, Math.Min(this.progressBar.Maximum, percent));
            if (!this.Visible)
            {
                this.Show();
            }

            this.Refresh();
        }

        /// <summary>
        /// Hides the window once the operation has ended.
        /// </summary>
        public void EndDisplay()
        {
            this.progressBar.Value = this.progressBar.Maximum;
            this.Hide();
        }

        private void Container_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            if (this.Visible)
            {
                this.UpdateProgress(this.Text, this.textLabel.Text, e.NodeName, e.Percent);
            }
        }
    }
}
