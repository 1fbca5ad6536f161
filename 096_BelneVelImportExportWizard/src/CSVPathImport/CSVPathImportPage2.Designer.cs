namespace BelneVel.ImportExportWizard.CSVPathImport
{
    partial class CSVPathImportPage2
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CSVPathImportPage2));
            this.titleLabel = new System.Windows.Forms.Label();
            this.hint2 = new System.Windows.Forms.Label();
            this.baseLabel = new System.Windows.Forms.Label();
            this.toolSelection = new System.Windows.Forms.ListBox();
            this.toolLabel = new System.Windows.Forms.Label();
            this.baseSelection = new System.Windows.Forms.ListBox();
            this.nametextbox = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.hint1 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // titleLabel
            // 
            this.titleLabel.AccessibleDescription = null;
            this.titleLabel.AccessibleName = null;
            resources.ApplyResources(this.titleLabel, "titleLabel");
            this.titleLabel.Name = "titleLabel";
            // 
            // hint2
            // 
            this.hint2.AccessibleDescription = null;
            this.hint2.AccessibleName = null;
            resources.ApplyResources(this.hint2, "hint2");
            this.hint2.Font = null;
            this.hint2.Name = "hint2";
            // 
            // baseLabel
            // 
            this.baseLabel.AccessibleDescription = null;
            this.baseLabel.AccessibleName = null;
            resources.ApplyResources(this.baseLabel, "baseLabel");
            this.baseLabel.Font = null;
            this.baseLabel.Name = "baseLabel";
            // 
            // toolSelection
            // 
            this.toolSelection.AccessibleDescription = null;
            this.toolSelection.AccessibleName = null;
            resources.ApplyResources(this.toolSelection, "toolSelection");
            this.toolSelection.BackgroundImage = null;
            this.toolSelection.Font = null;
            this.toolSelection.FormattingEnabled = true;
            this.toolSelection.Name = "toolSelection";
            this.toolSelection.SelectedIndexChanged += new System.EventHandler(this.toolSelection_SelectedIndexChanged);
            // 
            // toolLabel
            // 
            this.toolLabel.AccessibleDescription = null;
            this.toolLabel.AccessibleName = null;
            resources.ApplyResources(this.toolLabel, "toolLabel");
            this.toolLabel.Font = null;
            this.toolLabel.Name = "toolLabel";
            // 
            // baseSelection
            // 
            this.baseSelection.AccessibleDescription = null;
            this.baseSelection.AccessibleName = null;
            resources.ApplyResources(this.baseSelection, "baseSelection");
            this.baseSelection.BackgroundImage = null;
            this.baseSelection.Font = null;
            this.baseSelection.FormattingEnabled = true;
            this.baseSelection.Name = "baseSelection";
            this.baseSelection.SelectedIndexChanged += new System.EventHandler(this.baseSelection_SelectedIndexChanged);
            // 
            // nametextbox
            // 
            this.nametextbox.AccessibleDescription = null;
            this.nametextbox.AccessibleName = null;
            resources.ApplyResources(this.nametextbox, "nametextbox");
            this.nametextbox.BackgroundImage = null;
            this.nametextbox.Font = null;
            this.nametextbox.Name = "nametextbox";
            this.nametextbox.TextChanged += new System.EventHandler(this.nametextbox_textChanged);
            // 
            // label2
            // 
            this.label2.AccessibleDescription = null;
            this.label2.AccessibleName = null;
            resources.ApplyResources(this.label2, "label2");
            this.label2.Font = null;
            this.label2.Name = "label2";
            // 
            // hint1
            // 
            this.hint1.AccessibleDescription = null;
            this.hint1.AccessibleName = null;
            resources.ApplyResources(this.hint1, "hint1");
            this.hint1.Font = null;
            this.hint1.Name = "hint1";
            // 
            // label1
            // 
            this.label1.AccessibleDescription = null;
            this.label1.AccessibleName = null;
            resources.ApplyResources(this.label1, "label1");
            this.label1.Font = null;
            this.label1.Name = "label1";
            // 
            // CSVPathImportPage2
            // 
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            resources.ApplyResources(this, "$this");
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackgroundImage = null;
            this.Controls.Add(this.label1);
            this.Controls.Add(this.baseLabel);
            this.Controls.Add(this.baseSelection);
            this.Controls.Add(this.toolSelection);
            this.Controls.Add(this.toolLabel);
            this.Controls.Add(this.nametextbox);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.hint2);
            this.Controls.Add(this.hint1);
            this.Controls.Add(this.titleLabel);
            this.DoubleBuffered = true;
            this.Font = null;
            this.MinimumSize = new System.Drawing.Size(400, 300);
            this.Name = "CSVPathImportPage2";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label titleLabel;
        private System.Windows.Forms.Label hint2;
        private System.Windows.Forms.Label baseLabel;
        private System.Windows.Forms.ListBox toolSelection;
        private System.Windows.Forms.Label toolLabel;
        private System.Windows.Forms.ListBox baseSelection;
        private System.Windows.Forms.Label hint1;
        private System.Windows.Forms.TextBox nametextbox;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;

    }
}
