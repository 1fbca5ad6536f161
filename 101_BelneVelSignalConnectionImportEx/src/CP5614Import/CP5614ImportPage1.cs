/*
 * Shows the first wizard page, with a text box and a browse button for each of the configuration
 * and LDB file paths, and writes both paths into the owning filter. Typing and browsing both set
 * the filter properties, and each set fires StateChanged. After a browse, UpdateUi copies the
 * filter values back into the text boxes.
 */
namespace BelneVel.SignalConnection.ImportExportWizards.CP5614Import
{
    using System;
    using System.Windows.Forms;
    using System.ComponentModel;

    [ToolboxItem(false)]
    public class CP5614ImportPage1 : UserControl
    {
        private readonly CP5614ImportFilter filter;

        private IContainer components;

        private Label cfgfilenamelabel;

        private Label hint1;

        private Label title;

        private Button cfgbrowsebutton;

        private TextBox cfgfilenametextbox;

        private Button ldbbrowsebutton;

        private TextBox ldbfilenametextbox;

        private Label ldbfilenamelabel;

        private OpenFileDialog cfgOpenFileDialog;

        private OpenFileDialog ldbOpenFileDialog;

        /// <summary>
        /// The chained private constructor builds the controls first; the filter must be assigned
        /// before UpdateUi reads from it.
        /// </summary>
        public CP5614ImportPage1(CP5614ImportFilter filter)
            : this()
        {
            this.filter = filter;
            this.UpdateUi();
        }

        private CP5614ImportPage1()
        {
            this.InitializeComponent();
        }

        private void CfgbrowsebuttonClick(object sender, EventArgs e)
        {
            if (this.cfgOpenFileDialog.ShowDialog() == DialogResult.OK)
            {
                this.filter.CfgFileName = this.cfgOpenFileDialog.FileName;
            }

            // Setting the text box here raises TextChanged, which writes the same value to the
            // filter a second time.
            this.UpdateUi();
        }

        private void CfgfilenametextboxTextChanged(object sender, EventArgs e)
        {
            // Each keystroke updates the filter, so validation follows partial paths as they are
            // typed.
            this.filter.CfgFileName = this.cfgfilenametextbox.Text;
        }

        private void LdbbrowsebuttonClick(object sender, EventArgs e)
        {
            if (this.ldbOpenFileDialog.ShowDialog() == DialogResult.OK)
            {
                this.filter.LdbFileName = this.ldbOpenFileDialog.FileName;
            }

            this.UpdateUi();
        }

        private void LdbfilenametextboxTextChanged(object sender, EventArgs e)
        {
            this.filter.LdbFileName = this.ldbfilenametextbox.Text;
        }

        private void UpdateUi()
        {
            // Setting Text raises the TextChanged handlers, so this call also writes the values
            // back into the filter.
            this.cfgfilenametextbox.Text = this.filter.CfgFileName;
            this.ldbfilenametextbox.Text = this.filter.LdbFileName;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(CP5614ImportPage1));
            this.cfgfilenamelabel = new System.Windows.Forms.Label();
            this.hint1 = new System.Windows.Forms.Label();
            this.title = new System.Windows.Forms.Label();
            this.cfgbrowsebutton = new System.Windows.Forms.Button();
            this.cfgfilenametextbox = new System.Windows.Forms.TextBox();
            this.ldbbrowsebutton = new System.Windows.Forms.Button();
            this.ldbfilenametextbox = new System.Windows.Forms.TextBox();
            this.ldbfilenamelabel = new System.Windows.Forms.Label();
            this.cfgOpenFileDialog = new System.Windows.Forms.OpenFileDialog();
            this.ldbOpenFileDialog = new System.Windows.Forms.OpenFileDialog();
            this.SuspendLayout();

            // cfgfilenamelabel
            resources.ApplyResources(this.cfgfilenamelabel, "cfgfilenamelabel");
            this.cfgfilenamelabel.Name = "cfgfilenamelabel";

            // hint1
            resources.ApplyResources(this.hint1, "hint1");
            this.hint1.Name = "hint1";

            // title
            resources.ApplyResources(this.title, "title");
            this.title.Name = "title";

            // cfgbrowsebutton
            resources.ApplyResources(this.cfgbrowsebutton, "cfgbrowsebutton");
            this.cfgbrowsebutton.Name = "cfgbrowsebutton";
            this.cfgbrowsebutton.UseVisualStyleBackColor = true;
            this.cfgbrowsebutton.Click += CfgbrowsebuttonClick;

            // cfgfilenametextbox
            this.cfgfilenametextbox.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
            this.cfgfilenametextbox.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.FileSystem;
            resources.ApplyResources(this.cfgfilenametextbox, "cfgfilenametextbox");
            this.cfgfilenametextbox.Name = "cfgfilenametextbox";
            this.cfgfilenametextbox.TextChanged += CfgfilenametextboxTextChanged;

            // ldbbrowsebutton
            resources.ApplyResources(this.ldbbrowsebutton, "ldbbrowsebutton");
            this.ldbbrowsebutton.Name = "ldbbrowsebutton";
            this.ldbbrowsebutton.UseVisualStyleBackColor = true;
            this.ldbbrowsebutton.Click += LdbbrowsebuttonClick;

            // ldbfilenametextbox
            this.ldbfilenametextbox.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
            this.ldbfilenametextbox.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.FileSystem;
            resources.ApplyResources(this.ldbfilenametextbox, "ldbfilenametextbox");
            this.ldbfilenametextbox.Name = "ldbfilenametextbox";
            this.ldbfilenametextbox.TextChanged += LdbfilenametextboxTextChanged;

            // ldbfilenamelabel
            resources.ApplyResources(this.ldbfilenamelabel, "ldbfilenamelabel");
            this.ldbfilenamelabel.Name = "ldbfilenamelabel";
            
            // cfgOpenFileDialog
            this.cfgOpenFileDialog.DefaultExt = "cfg";
            resources.ApplyResources(this.cfgOpenFileDialog, "cfgOpenFileDialog");

            // ldbOpenFileDialog
            this.ldbOpenFileDialog.DefaultExt = "ldb";
            resources.ApplyResources(this.ldbOpenFileDialog, "ldbOpenFileDialog");

            // CP5614ImportPage1
            resources.ApplyResources(this, "$this");
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.ldbfilenamelabel);
            this.Controls.Add(this.ldbfilenametextbox);
            this.Controls.Add(this.ldbbrowsebutton);
            this.Controls.Add(this.cfgfilenamelabel);
            this.Controls.Add(this.hint1);
            this.Controls.Add(this.title);
            this.Controls.Add(this.cfgbrowsebutton);
            this.Controls.Add(this.cfgfilenametextbox);
            this.Name = "CP5614ImportPage1";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
