namespace BelneVel.WorkVisual.Trace.Analysis.ImportExport
{
    partial class ImportExportSuccess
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
            this.lblCaption = new System.Windows.Forms.Label();
            this.lblSuccessText = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // lblCaption
            // 
            this.lblCaption.AutoSize = true;
            this.lblCaption.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCaption.Location = new System.Drawing.Point(3, 9);
            this.lblCaption.Name = "lblCaption";
            this.lblCaption.Size = new System.Drawing.Size(155, 20);
            this.lblCaption.TabIndex = 0;
            this.lblCaption.Text = "Import successfull";
            // 
            // lblSuccessText
            // 
            this.lblSuccessText.AutoSize = true;
            this.lblSuccessText.Location = new System.Drawing.Point(4, 38);
            this.lblSuccessText.Name = "lblSuccessText";
            this.lblSuccessText.Size = new System.Drawing.Size(0, 13);
            this.lblSuccessText.TabIndex = 1;
            // 
            // ImportExportSuccess
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.lblSuccessText);
            this.Controls.Add(this.lblCaption);
            this.Name = "ImportSuccess";
            this.Size = new System.Drawing.Size(421, 285);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label lblCaption;
        private System.Windows.Forms.Label lblSuccessText;
    }
}
