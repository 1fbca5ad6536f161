namespace BelneVel.SignalConnection.ImportExportWizards.IOConnections.Export
{
    partial class IOConnectionsExportSuccessPage
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label hint1;
        private System.Windows.Forms.Label title;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(IOConnectionsExportSuccessPage));
            this.hint1 = new System.Windows.Forms.Label();
            this.title = new System.Windows.Forms.Label();
            this.SuspendLayout();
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
            // IOConnectionsExportSuccessPage
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.hint1);
            this.Controls.Add(this.title);
            this.Name = "IOConnectionsExportSuccessPage";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
