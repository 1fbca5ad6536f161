namespace BelneVel.ImportExportWizard.CSVPathImport
{
    partial class CSVPathImportPage1
    {
        /// <summary> 
        /// Erforderliche Designervariable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Verwendete Ressourcen bereinigen.
        /// </summary>
        /// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Vom Komponenten-Designer generierter Code

        /// <summary> 
        /// Erforderliche Methode für die Designerfunktion. 
        /// Inhalt der Methode mit dem Code-Editor nicht ändern.
        /// </summary>
        private void InitializeComponent()
        {
            global::System.ComponentModel.ComponentResourceManager resources = new global::System.ComponentModel.ComponentResourceManager(typeof(CSVPathImportPage1));
            this.title = new System.Windows.Forms.Label();
            this.hint1 = new System.Windows.Forms.Label();
            this.filenamelabel = new System.Windows.Forms.Label();
            this.filenametextbox = new System.Windows.Forms.TextBox();
            this.browsebutton = new System.Windows.Forms.Button();
            this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            this.seperatorsignslabel = new System.Windows.Forms.Label();
            this.seperatorsignsbox = new System.Windows.Forms.TextBox();
            this.decimalseperatorbox = new System.Windows.Forms.GroupBox();
            this.pointoption = new System.Windows.Forms.RadioButton();
            this.commaoption = new System.Windows.Forms.RadioButton();
            this.decimalseperatorbox.SuspendLayout();
            this.SuspendLayout();
            // 
            // title
            // 
            resources.ApplyResources(this.title, "title");
            this.title.Name = "title";
            // 
            // hint1
            // 
            resources.ApplyResources(this.hint1, "hint1");
            this.hint1.Name = "hint1";
            // 
            // filenamelabel
            // 
            resources.ApplyResources(this.filenamelabel, "filenamelabel");
            this.filenamelabel.Name = "filenamelabel";
            // 
            // filenametextbox
            // 
            resources.ApplyResources(this.filenametextbox, "filenametextbox");
            this.filenametextbox.Name = "filenametextbox";
            this.filenametextbox.TextChanged += new System.EventHandler(this.filenametextbox_TextChanged);
            // 
            // browsebutton
            // 
            resources.ApplyResources(this.browsebutton, "browsebutton");
            this.browsebutton.Name = "browsebutton";
            this.browsebutton.UseVisualStyleBackColor = true;
            this.browsebutton.Click += new System.EventHandler(this.button1_Click);
            // 
            // openFileDialog1
            // 
            this.openFileDialog1.DefaultExt = "csv";
            resources.ApplyResources(this.openFileDialog1, "openFileDialog1");
            this.openFileDialog1.RestoreDirectory = true;
            // 
            // seperatorsignslabel
            // 
            resources.ApplyResources(this.seperatorsignslabel, "seperatorsignslabel");
            this.seperatorsignslabel.Name = "seperatorsignslabel";
            // 
            // seperatorsignsbox
            // 
            resources.ApplyResources(this.seperatorsignsbox, "seperatorsignsbox");
            this.seperatorsignsbox.Name = "seperatorsignsbox";
            this.seperatorsignsbox.TextChanged += new System.EventHandler(this.seperatorsignsbox_TextChanged);
            // 
            // decimalseperatorbox
            // 
            this.decimalseperatorbox.Controls.Add(this.pointoption);
            this.decimalseperatorbox.Controls.Add(this.commaoption);
            resources.ApplyResources(this.decimalseperatorbox, "decimalseperatorbox");
            this.decimalseperatorbox.Name = "decimalseperatorbox";
            this.decimalseperatorbox.TabStop = false;
            // 
            // pointoption
            // 
            resources.ApplyResources(this.pointoption, "pointoption");
            this.pointoption.Name = "pointoption";
            this.pointoption.TabStop = true;
            this.pointoption.UseVisualStyleBackColor = true;
            this.pointoption.CheckedChanged += new System.EventHandler(this.formatoption_CheckedChanged);
            // 
            // commaoption
            // 
            resources.ApplyResources(this.commaoption, "commaoption");
            this.commaoption.Name = "commaoption";
            this.commaoption.TabStop = true;
            this.commaoption.UseVisualStyleBackColor = true;
            this.commaoption.CheckedChanged += new System.EventHandler(this.formatoption_CheckedChanged);
            // 
            // CSVPathImportPage1
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.decimalseperatorbox);
            this.Controls.Add(this.seperatorsignsbox);
            this.Controls.Add(this.seperatorsignslabel);
            this.Controls.Add(this.browsebutton);
            this.Controls.Add(this.filenametextbox);
            this.Controls.Add(this.filenamelabel);
            this.Controls.Add(this.hint1);
            this.Controls.Add(this.title);
            this.MaximumSize = new System.Drawing.Size(400, 300);
            this.MinimumSize = new System.Drawing.Size(400, 300);
            this.Name = "CSVPathImportPage1";
            this.decimalseperatorbox.ResumeLayout(false);
            this.decimalseperatorbox.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
        private System.Windows.Forms.Label title;
        private System.Windows.Forms.Label hint1;
        private System.Windows.Forms.Label filenamelabel;
        private System.Windows.Forms.TextBox filenametextbox;
        private System.Windows.Forms.Button browsebutton;
        private System.Windows.Forms.OpenFileDialog openFileDialog1;
        private System.Windows.Forms.Label seperatorsignslabel;
        private System.Windows.Forms.TextBox seperatorsignsbox;
        private System.Windows.Forms.GroupBox decimalseperatorbox;
        private System.Windows.Forms.RadioButton pointoption;
        private System.Windows.Forms.RadioButton commaoption;
    }
}
