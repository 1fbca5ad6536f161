using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace BelneVel.BrisaLio.ProjectManager
{
    /// <summary>
    /// Asks for the directory and the name under which a project is saved ("Save as", and the
    /// target of an explicit conversion of a compressed project).
    /// </summary>
    public class SaveDialog : Form
    {
        private readonly TextBox textBoxDirectory;
        private readonly TextBox textBoxFileName;
        private readonly Button buttonOk;
        private string defaultFileNameOnce;

        /// <summary>
        /// Creates the dialog; it starts in the given directory.
        /// </summary>
        /// <param name="defaultDirectory">The directory shown first, usually the default project directory.</param>
        public SaveDialog(string defaultDirectory)
        {
            this.Text = "Save project as";
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.StartPosition = FormStartPosition.CenterParent;
            this.MinimizeBox = false;
            this.MaximizeBox = false;
            this.ShowInTaskbar = false;
            this.ClientSize = new Size(460, 120);

            var labelDirectory = new Label { Text = "Directory:", Location = new Point(10, 14), AutoSize = true };
            this.textBoxDirectory = new TextBox { Name = "textBoxDirectory", Location = new Point(90, 10), Width = 320, Text = defaultDirectory ?? string.Empty };
            var buttonBrowse = new Button { Name = "buttonBrowse", Text = "...", Location = new Point(416, 9), Width = 34 };
            buttonBrowse.Click += this.OnBrowseClicked;

            var labelFileName = new Label { Text = "Name:", Location = new Point(10, 46), AutoSize = true };
            this.textBoxFileName = new TextBox { Name = "textBoxFileName", Location = new Point(90, 42), Width = 360 };
            this.textBoxFileName.TextChanged += (sender, e) => this.UpdateOkButton();

            this.buttonOk = new Button { Name = "buttonOk", Text = "OK", Location = new Point(294, 84), Width = 75, DialogResult = DialogResult.OK };
            var buttonCancel = new Button { Name = "buttonCancel", Text = "Cancel", Location = new Point(375, 84), Width = 75, DialogResult = DialogResult.Cancel };
            this.AcceptButton = this.buttonOk;
            this.CancelButton = buttonCancel;

            this.Controls.AddRange(new Control[] { labelDirectory, this.textBoxDirectory, buttonBrowse, labelFileName, this.textBoxFileName, this.buttonOk, buttonCancel });
            this.UpdateOkButton();
        }

        /// <summary>
        /// Sets the name proposed the next time the dialog is shown; later shows start empty again.
        /// </summary>
        public string DefaultFileNameOnce
        {
            set { this.defaultFileNameOnce = value; }
        }

        /// <summary>
        /// The directory the user chose.
        /// </summary>
        public string SelectedDirectory
        {
            get { return this.textBoxDirectory.Text.Trim(); }
        }

        /// <summary>
        /// The project name the user typed, relative to <see cref="SelectedDirectory"/>.
        /// </summary>
        public string FilePath
        {
            get { return this.textBoxFileName.Text.Trim(); }
        }

        /// <inheritdoc />
        protected override void OnShown(EventArgs e)
        {
            this.textBoxFileName.Text = this.defaultFileNameOnce ?? string.Empty;
            this.defaultFileNameOnce = null;
            this.textBoxFileName.Focus();
            base.OnShown(e);
        }

        /// <inheritdoc />
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            // A name with characters a file name cannot hold or an empty directory keeps the dialog open.
            if (this.DialogResult == DialogResult.OK
                && (this.FilePath.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0
                    || this.SelectedDirectory.Length == 0
                    || this.SelectedDirectory.IndexOfAny(Path.GetInvalidPathChars()) >= 0))
            {
                e.Cancel = true;
            }

            base.OnFormClosing(e);
        }

        private void UpdateOkButton()
        {
            this.buttonOk.Enabled = this.FilePath.Length > 0;
        }

        private void OnBrowseClicked(object sender, EventArgs e)
        {
            using (var folderDialog = new FolderBrowserDialog { SelectedPath = this.SelectedDirectory })
            {
                if (folderDialog.ShowDialog(this) == DialogResult.OK)
                {
                    this.textBoxDirectory.Text = folderDialog.SelectedPath;
                }
            }
        }
    }
}
