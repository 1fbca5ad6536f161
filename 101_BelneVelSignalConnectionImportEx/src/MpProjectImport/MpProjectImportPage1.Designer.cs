namespace BelneVel.SignalConnection.ImportExportWizards.MpProjectImport
{
    using System.Windows.Forms;

    partial class MpProjectImportPage1
    {
        private System.ComponentModel.IContainer components = null;
        private ComboBox controllerComboBox;
        private Label controllerLabel;
        private Label filenamelabel;
        private Label hint1;
        private Label title;
        private Button browsebutton;
        private TextBox filenametextbox;
        private OpenFileDialog openFileDialog1;
        private ComboBox versionComboBox;
        private Label versionLabel;
        private PictureBox pictureWarning;
        private Label labelWarning;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MpProjectImportPage1));
            this.filenamelabel = new System.Windows.Forms.Label();
            this.hint1 = new System.Windows.Forms.Label();
            this.title = new System.Windows.Forms.Label();
            this.browsebutton = new System.Windows.Forms.Button();
            this.filenametextbox = new System.Windows.Forms.TextBox();
            this.controllerLabel = new System.Windows.Forms.Label();
            this.controllerComboBox = new System.Windows.Forms.ComboBox();
            this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            this.versionComboBox = new System.Windows.Forms.ComboBox();
            this.versionLabel = new System.Windows.Forms.Label();
            this.pictureWarning = new System.Windows.Forms.PictureBox();
            this.labelWarning = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.pictureWarning)).BeginInit();
            this.SuspendLayout();
            // 
            // filenamelabel
            // 
            resources.ApplyResources(this.filenamelabel, "filenamelabel");
            this.filenamelabel.Name = "filenamelabel";
            // 
            // hint1
            // 
            resources.ApplyResources(this.hint1, "hint1");
            this.hint1.Name = "hint1";
            // 
            // title
            // 
            resources.ApplyResources(this.title, "title");
            this.title.Name = "title";
            // 
            // browsebutton
            // 
            resources.ApplyResources(this.browsebutton, "browsebutton");
            this.browsebutton.Name = "browsebutton";
            this.browsebutton.UseVisualStyleBackColor = true;
            this.browsebutton.Click += new System.EventHandler(this.BrowsebuttonClick);
            // 
            // filenametextbox
            // 
            this.filenametextbox.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
            this.filenametextbox.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.FileSystem;
            resources.ApplyResources(this.filenametextbox, "filenametextbox");
            this.filenametextbox.Name = "filenametextbox";
            this.filenametextbox.TextChanged += new System.EventHandler(this.FilenametextboxTextChanged);
            // 
            // controllerLabel
            // 
            resources.ApplyResources(this.controllerLabel, "controllerLabel");
            this.controllerLabel.Name = "controllerLabel";
            // 
            // controllerComboBox
            // 
            this.controllerComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.controllerComboBox.FormattingEnabled = true;
            resources.ApplyResources(this.controllerComboBox, "controllerComboBox");
            this.controllerComboBox.Name = "controllerComboBox";
            this.controllerComboBox.Sorted = true;
            this.controllerComboBox.SelectedValueChanged += new System.EventHandler(this.ControllerComboBoxSelectedValueChanged);
            // 
            // openFileDialog1
            // 
            this.openFileDialog1.DefaultExt = "*.zwt";
            resources.ApplyResources(this.openFileDialog1, "openFileDialog1");
            // 
            // versionComboBox
            // 
            this.versionComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.versionComboBox.FormattingEnabled = true;
            resources.ApplyResources(this.versionComboBox, "versionComboBox");
            this.versionComboBox.Name = "versionComboBox";
            this.versionComboBox.Sorted = true;
            this.versionComboBox.SelectedValueChanged += new System.EventHandler(this.VersionComboBoxSelectedValueChanged);
            // 
            // versionLabel
            // 
            resources.ApplyResources(this.versionLabel, "versionLabel");
            this.versionLabel.Name = "versionLabel";
            // 
            // pictureWarning
            // 
            resources.ApplyResources(this.pictureWarning, "pictureWarning");
            this.pictureWarning.Name = "pictureWarning";
            this.pictureWarning.TabStop = false;
            // 
            // labelWarning
            // 
            resources.ApplyResources(this.labelWarning, "labelWarning");
            this.labelWarning.Name = "labelWarning";
            // 
            // MpProjectImportPage1
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.title);
            this.Controls.Add(this.versionComboBox);
            this.Controls.Add(this.labelWarning);
            this.Controls.Add(this.pictureWarning);
            this.Controls.Add(this.versionLabel);
            this.Controls.Add(this.controllerComboBox);
            this.Controls.Add(this.controllerLabel);
            this.Controls.Add(this.filenamelabel);
            this.Controls.Add(this.hint1);
            this.Controls.Add(this.browsebutton);
            this.Controls.Add(this.filenametextbox);
            this.Name = "MpProjectImportPage1";
            this.Load += new System.EventHandler(this.MpProjectImportPage1Load);
            ((System.ComponentModel.ISupportInitialize)(this.pictureWarning)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
