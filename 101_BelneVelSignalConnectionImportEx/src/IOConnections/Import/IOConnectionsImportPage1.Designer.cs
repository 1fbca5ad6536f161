namespace BelneVel.SignalConnection.ImportExportWizards.IOConnections.Import
{
    partial class IOConnectionsImportPage1
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ComboBox controllerComboBox;
        private System.Windows.Forms.Label controllerLabel;
        private System.Windows.Forms.Label filenamelabel;
        private System.Windows.Forms.Label title;
        private System.Windows.Forms.Button browsebutton;
        private System.Windows.Forms.TextBox filenametextbox;
        private System.Windows.Forms.OpenFileDialog openFileDialog1;
        private System.Windows.Forms.CheckBox chkClear;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(IOConnectionsImportPage1));
            this.filenamelabel = new System.Windows.Forms.Label();
            this.title = new System.Windows.Forms.Label();
            this.browsebutton = new System.Windows.Forms.Button();
            this.filenametextbox = new System.Windows.Forms.TextBox();
            this.controllerLabel = new System.Windows.Forms.Label();
            this.controllerComboBox = new System.Windows.Forms.ComboBox();
            this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            this.chkClear = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // filenamelabel
            // 
            resources.ApplyResources(this.filenamelabel, "filenamelabel");
            this.filenamelabel.Name = "filenamelabel";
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
            this.browsebutton.Click += new System.EventHandler(this.OnBrowseButtonClick);
            // 
            // filenametextbox
            // 
            resources.ApplyResources(this.filenametextbox, "filenametextbox");
            this.filenametextbox.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
            this.filenametextbox.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.FileSystem;
            this.filenametextbox.Name = "filenametextbox";
            this.filenametextbox.TextChanged += new System.EventHandler(this.OnFilenameTextboxTextChanged);
            // 
            // controllerLabel
            // 
            resources.ApplyResources(this.controllerLabel, "controllerLabel");
            this.controllerLabel.Name = "controllerLabel";
            // 
            // controllerComboBox
            // 
            resources.ApplyResources(this.controllerComboBox, "controllerComboBox");
            this.controllerComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.controllerComboBox.FormattingEnabled = true;
            this.controllerComboBox.Name = "controllerComboBox";
            this.controllerComboBox.Sorted = true;
            this.controllerComboBox.SelectedValueChanged += new System.EventHandler(this.OnControllerComboBoxSelectedValueChanged);
            // 
            // openFileDialog1
            // 
            this.openFileDialog1.DefaultExt = "xml";
            resources.ApplyResources(this.openFileDialog1, "openFileDialog1");
            // 
            // chkClear
            // 
            resources.ApplyResources(this.chkClear, "chkClear");
            this.chkClear.Name = "chkClear";
            this.chkClear.UseVisualStyleBackColor = true;
            this.chkClear.CheckedChanged += new System.EventHandler(this.OnChkClearCheckedChanged);
            // 
            // IOConnectionsImportPage1
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.chkClear);
            this.Controls.Add(this.title);
            this.Controls.Add(this.controllerLabel);
            this.Controls.Add(this.filenamelabel);
            this.Controls.Add(this.browsebutton);
            this.Controls.Add(this.filenametextbox);
            this.Controls.Add(this.controllerComboBox);
            this.Name = "IOConnectionsImportPage1";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
