namespace BelneVel.SignalConnection.ImportExportWizards.IOConnections.Export
{
    partial class IOConnectionsExportPage1
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ComboBox controllerComboBox;
        private System.Windows.Forms.Label controllerLabel;
        private System.Windows.Forms.Label filenamelabel;
        private System.Windows.Forms.Label title;
        private System.Windows.Forms.Button browsebutton;
        private System.Windows.Forms.TextBox filenametextbox;
        private System.Windows.Forms.SaveFileDialog saveFileDialog1;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(IOConnectionsExportPage1));
            this.filenamelabel = new System.Windows.Forms.Label();
            this.title = new System.Windows.Forms.Label();
            this.browsebutton = new System.Windows.Forms.Button();
            this.filenametextbox = new System.Windows.Forms.TextBox();
            this.controllerLabel = new System.Windows.Forms.Label();
            this.controllerComboBox = new System.Windows.Forms.ComboBox();
            this.saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();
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
            this.browsebutton.Click += new System.EventHandler(this.browsebutton_Click);
            // 
            // filenametextbox
            // 
            this.filenametextbox.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
            this.filenametextbox.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.FileSystem;
            resources.ApplyResources(this.filenametextbox, "filenametextbox");
            this.filenametextbox.Name = "filenametextbox";
            this.filenametextbox.TextChanged += new System.EventHandler(this.filenametextbox_TextChanged);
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
            this.controllerComboBox.SelectedValueChanged += new System.EventHandler(this.controllerComboBox_SelectedValueChanged);
            // 
            // saveFileDialog1
            // 
            this.saveFileDialog1.DefaultExt = "xml";
            resources.ApplyResources(this.saveFileDialog1, "saveFileDialog1");
            // 
            // IOConnectionsExportPage1
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.title);
            this.Controls.Add(this.controllerLabel);
            this.Controls.Add(this.filenamelabel);
            this.Controls.Add(this.browsebutton);
            this.Controls.Add(this.filenametextbox);
            this.Controls.Add(this.controllerComboBox);
            this.Name = "IOConnectionsExportPage1";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
