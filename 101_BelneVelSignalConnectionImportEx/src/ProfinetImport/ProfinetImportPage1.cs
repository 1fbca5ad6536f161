/*
 * Provides the first page of the Profinet import wizard. The user types or browses to an import
 * file and chooses whether device display names are set. Both values go straight into the owning
 * ProfinetImportFilter. Its setters raise StateChanged only when a value really changes, and the
 * wizard then re-checks its buttons. A warning shows when the project already holds a Profinet
 * communication DTM.
 */
namespace BelneVel.SignalConnection.ImportExportWizards.ProfinetImport
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// Represents the first page of the profinet import wizard.
    /// </summary>
    [ToolboxItem(false)]
    public class ProfinetImportPage1 : UserControl
    {
        #region Private Fields

        /// <summary>
        /// The owning filter; every control value is read from it and written back to it. The
        /// constructor without a filter leaves this null.
        /// </summary>
        private readonly ProfinetImportFilter filter;

        private IContainer components;

        private Label title;

        private Label hint1;

        private Label filenamelabel;

        private TextBox filenametextbox;

        private Button browsebutton;

        private CheckBox setDisplayNameCheckBox;

        private OpenFileDialog openFileDialog1;

        private PictureBox pictureWarning;

        private Label labelWarning;

        #endregion Private Fields

        #region Public Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ProfinetImportPage1"/> class.
        /// </summary>
        public ProfinetImportPage1()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ProfinetImportPage1"/> class.
        /// </summary>
        /// <param name="filter">The parent filter.</param>
        public ProfinetImportPage1(ProfinetImportFilter filter)
            : this()
        {
            this.filter = filter;
            // The filter must be assigned before this call, because UpdateUI reads its file name,
            // display-name flag and project state.
            this.UpdateUI();
        }
        #endregion Public Constructors

        #region Protected Methods

        /// <summary>
        /// Releases the resources used by this control.
        /// </summary>
        /// <param name="disposing"><c>true</c> to release managed resources.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }

            base.Dispose(disposing);
        }
        #endregion Protected Methods

        #region Private Methods

        /// <summary>
        /// Copies filter state into the controls. Any change handler raised by these assignments
        /// writes the same value back, and the filter setters ignore unchanged values, so this
        /// causes no loop.
        /// </summary>
        private void UpdateUI()
        {
            this.filenametextbox.Text = this.filter.FileName;
            this.setDisplayNameCheckBox.Checked = this.filter.SetDisplayName;
            // Shown when the project already has a Profinet communication DTM, which Finish
            // deletes and replaces with a new one.
            this.labelWarning.Visible = this.filter.HasProfinetConfiguration;
            this.pictureWarning.Visible = this.filter.HasProfinetConfiguration;
        }

        private void filenametextbox_TextChanged(object sender, EventArgs e)
        {
            // Each edit updates the filter. Its StateChanged lets the wizard re-check whether the
            // file exists before enabling Next or Finish.
            this.filter.FileName = this.filenametextbox.Text;
        }

        private void browsebutton_Click(object sender, EventArgs e)
        {
            if (this.openFileDialog1.ShowDialog() == DialogResult.OK)
            {
                this.filter.FileName = this.openFileDialog1.FileName;
            }

            // Runs even when the dialog is cancelled, so the text box is resynchronised with the
            // filter's file name.
            this.UpdateUI();
        }

        private void setDisplayNameCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            this.filter.SetDisplayName = this.setDisplayNameCheckBox.Checked;
            this.UpdateUI();
        }

        private void InitializeComponent()
        {
            var resources = new ComponentResourceManager(typeof(ProfinetImportPage1));
            this.title = new Label();
            this.hint1 = new Label();
            this.filenamelabel = new Label();
            this.filenametextbox = new TextBox();
            this.browsebutton = new Button();
            this.setDisplayNameCheckBox = new CheckBox();
            this.openFileDialog1 = new OpenFileDialog();
            this.pictureWarning = new PictureBox();
            this.labelWarning = new Label();
            ((ISupportInitialize)this.pictureWarning).BeginInit();
            this.SuspendLayout();

            resources.ApplyResources(this.title, "title");
            this.title.Name = "title";

            resources.ApplyResources(this.hint1, "hint1");
            this.hint1.Name = "hint1";

            resources.ApplyResources(this.filenamelabel, "filenamelabel");
            this.filenamelabel.Name = "filenamelabel";

            this.filenametextbox.AutoCompleteMode = AutoCompleteMode.SuggestAppend;
            this.filenametextbox.AutoCompleteSource = AutoCompleteSource.FileSystem;
            resources.ApplyResources(this.filenametextbox, "filenametextbox");
            this.filenametextbox.Name = "filenametextbox";
            this.filenametextbox.TextChanged += this.filenametextbox_TextChanged;

            resources.ApplyResources(this.browsebutton, "browsebutton");
            this.browsebutton.Name = "browsebutton";
            this.browsebutton.UseVisualStyleBackColor = true;
            this.browsebutton.Click += this.browsebutton_Click;

            resources.ApplyResources(this.setDisplayNameCheckBox, "setDisplayNameCheckBox");
            this.setDisplayNameCheckBox.Name = "setDisplayNameCheckBox";
            this.setDisplayNameCheckBox.UseVisualStyleBackColor = true;
            this.setDisplayNameCheckBox.CheckedChanged += this.setDisplayNameCheckBox_CheckedChanged;

            this.openFileDialog1.DefaultExt = "*.kpnx";
            resources.ApplyResources(this.openFileDialog1, "openFileDialog1");

            resources.ApplyResources(this.pictureWarning, "pictureWarning");
            this.pictureWarning.Name = "pictureWarning";
            this.pictureWarning.TabStop = false;

            resources.ApplyResources(this.labelWarning, "labelWarning");
            this.labelWarning.Name = "labelWarning";

            resources.ApplyResources(this, "$this");
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.Controls.Add(this.labelWarning);
            this.Controls.Add(this.pictureWarning);
            this.Controls.Add(this.setDisplayNameCheckBox);
            this.Controls.Add(this.browsebutton);
            this.Controls.Add(this.filenametextbox);
            this.Controls.Add(this.filenamelabel);
            this.Controls.Add(this.hint1);
            this.Controls.Add(this.title);
            this.Name = "ProfinetImportPage1";
            ((ISupportInitialize)this.pictureWarning).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion Private Methods
    }
}
