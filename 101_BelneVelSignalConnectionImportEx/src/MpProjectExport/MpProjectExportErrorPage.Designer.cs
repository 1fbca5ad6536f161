namespace BelneVel.SignalConnection.ImportExportWizards.MpProjectExport
{
    using System.Windows.Forms;

    partial class MpProjectExportErrorPage
    {
        private System.ComponentModel.IContainer components = null;
        private ListBox erroneousItems;
        private Label Message;
        private Label title;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MpProjectExportErrorPage));
            this.erroneousItems = new System.Windows.Forms.ListBox();
            this.Message = new System.Windows.Forms.Label();
            this.title = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // erroneousItems
            // 
            resources.ApplyResources(this.erroneousItems, "erroneousItems");
            this.erroneousItems.BackColor = System.Drawing.SystemColors.Control;
            this.erroneousItems.FormattingEnabled = true;
            this.erroneousItems.Name = "erroneousItems";
            this.erroneousItems.SelectionMode = System.Windows.Forms.SelectionMode.None;
            // 
            // Message
            // 
            resources.ApplyResources(this.Message, "Message");
            this.Message.Name = "Message";
            // 
            // title
            // 
            resources.ApplyResources(this.title, "title");
            this.title.Name = "title";
            // 
            // MpProjectExportErrorPage
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.erroneousItems);
            this.Controls.Add(this.Message);
            this.Controls.Add(this.title);
            this.Name = "MpProjectExportErrorPage";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
