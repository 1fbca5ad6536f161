namespace BelneVel.WorkVisual.Trace.Analysis.ImportExport
{
    partial class ImportExportPage1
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
        /// Erforderliche Methode für die Designerunterstützung. 
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            this.btnBrowse = new System.Windows.Forms.Button();
            this.gbFolder = new System.Windows.Forms.GroupBox();
            this.txtFolder = new System.Windows.Forms.TextBox();
            this.lbTraces = new System.Windows.Forms.ListBox();
            this.cbOverwrite = new System.Windows.Forms.CheckBox();
            this.cbFormat = new System.Windows.Forms.ComboBox();
            this.lblFormat = new System.Windows.Forms.Label();
            this.rbImport = new System.Windows.Forms.RadioButton();
            this.rbExport = new System.Windows.Forms.RadioButton();
            this.lblFiles = new System.Windows.Forms.Label();
            this.gbFolder.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnBrowse
            // 
            this.btnBrowse.Location = new System.Drawing.Point(316, 17);
            this.btnBrowse.Name = "btnBrowse";
            this.btnBrowse.Size = new System.Drawing.Size(78, 35);
            this.btnBrowse.TabIndex = 3;
            this.btnBrowse.Text = "browse";
            this.btnBrowse.UseVisualStyleBackColor = true;
            this.btnBrowse.Click += new System.EventHandler(this.BtnBrowseClick);
            // 
            // gbFolder
            // 
            this.gbFolder.Controls.Add(this.txtFolder);
            this.gbFolder.Controls.Add(this.btnBrowse);
            this.gbFolder.Location = new System.Drawing.Point(7, 29);
            this.gbFolder.Name = "gbFolder";
            this.gbFolder.Size = new System.Drawing.Size(400, 58);
            this.gbFolder.TabIndex = 4;
            this.gbFolder.TabStop = false;
            this.gbFolder.Text = "Folder";
            // 
            // txtFolder
            // 
            this.txtFolder.Enabled = false;
            this.txtFolder.Location = new System.Drawing.Point(6, 17);
            this.txtFolder.Multiline = true;
            this.txtFolder.Name = "txtFolder";
            this.txtFolder.ReadOnly = true;
            this.txtFolder.Size = new System.Drawing.Size(304, 35);
            this.txtFolder.TabIndex = 4;
            // 
            // lbTraces
            // 
            this.lbTraces.FormattingEnabled = true;
            this.lbTraces.Location = new System.Drawing.Point(7, 113);
            this.lbTraces.Name = "lbTraces";
            this.lbTraces.SelectionMode = System.Windows.Forms.SelectionMode.MultiSimple;
            this.lbTraces.Size = new System.Drawing.Size(400, 134);
            this.lbTraces.TabIndex = 5;
            this.lbTraces.SelectedIndexChanged += new System.EventHandler(this.LbTracesSelexctedIndexChanged);
            // 
            // cbOverwrite
            // 
            this.cbOverwrite.AutoSize = true;
            this.cbOverwrite.Location = new System.Drawing.Point(11, 257);
            this.cbOverwrite.Name = "cbOverwrite";
            this.cbOverwrite.Size = new System.Drawing.Size(130, 17);
            this.cbOverwrite.TabIndex = 6;
            this.cbOverwrite.Text = "Overwrite existing files";
            this.cbOverwrite.UseVisualStyleBackColor = true;
            this.cbOverwrite.CheckedChanged += new System.EventHandler(this.CbOverwriteCheckedChanged);
            // 
            // cbFormat
            // 
            this.cbFormat.FormattingEnabled = true;
            this.cbFormat.Location = new System.Drawing.Point(269, 257);
            this.cbFormat.Name = "cbFormat";
            this.cbFormat.Size = new System.Drawing.Size(138, 21);
            this.cbFormat.TabIndex = 7;
            // 
            // lblFormat
            // 
            this.lblFormat.AutoSize = true;
            this.lblFormat.Location = new System.Drawing.Point(221, 260);
            this.lblFormat.Name = "lblFormat";
            this.lblFormat.Size = new System.Drawing.Size(42, 13);
            this.lblFormat.TabIndex = 8;
            this.lblFormat.Text = "Format:";
            // 
            // rbImport
            // 
            this.rbImport.AutoSize = true;
            this.rbImport.Checked = true;
            this.rbImport.Location = new System.Drawing.Point(13, 6);
            this.rbImport.Name = "rbImport";
            this.rbImport.Size = new System.Drawing.Size(54, 17);
            this.rbImport.TabIndex = 9;
            this.rbImport.TabStop = true;
            this.rbImport.Text = "Import";
            this.rbImport.UseVisualStyleBackColor = true;
            this.rbImport.CheckedChanged += new System.EventHandler(this.ImportExportCheckedChanged);
            // 
            // rbExport
            // 
            this.rbExport.AutoSize = true;
            this.rbExport.Location = new System.Drawing.Point(123, 6);
            this.rbExport.Name = "rbExport";
            this.rbExport.Size = new System.Drawing.Size(55, 17);
            this.rbExport.TabIndex = 10;
            this.rbExport.Text = "Export";
            this.rbExport.UseVisualStyleBackColor = true;
            this.rbExport.CheckedChanged += new System.EventHandler(this.ImportExportCheckedChanged);
            // 
            // lblFiles
            // 
            this.lblFiles.AutoSize = true;
            this.lblFiles.Location = new System.Drawing.Point(10, 95);
            this.lblFiles.Name = "lblFiles";
            this.lblFiles.Size = new System.Drawing.Size(57, 13);
            this.lblFiles.TabIndex = 11;
            this.lblFiles.Text = "Import files";
            // 
            // ImportExportPage1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.lblFiles);
            this.Controls.Add(this.rbExport);
            this.Controls.Add(this.rbImport);
            this.Controls.Add(this.lblFormat);
            this.Controls.Add(this.cbFormat);
            this.Controls.Add(this.cbOverwrite);
            this.Controls.Add(this.lbTraces);
            this.Controls.Add(this.gbFolder);
            this.Name = "ImportExportPage1";
            this.Size = new System.Drawing.Size(421, 285);
            this.gbFolder.ResumeLayout(false);
            this.gbFolder.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
        private System.Windows.Forms.Button btnBrowse;
        private System.Windows.Forms.GroupBox gbFolder;
        private System.Windows.Forms.ListBox lbTraces;
        private System.Windows.Forms.TextBox txtFolder;
        private System.Windows.Forms.CheckBox cbOverwrite;
        private System.Windows.Forms.ComboBox cbFormat;
        private System.Windows.Forms.Label lblFormat;
        private System.Windows.Forms.RadioButton rbImport;
        private System.Windows.Forms.RadioButton rbExport;
        private System.Windows.Forms.Label lblFiles;
    }
}
