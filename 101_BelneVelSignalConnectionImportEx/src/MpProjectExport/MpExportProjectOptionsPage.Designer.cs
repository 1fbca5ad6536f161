namespace BelneVel.SignalConnection.ImportExportWizards.MpProjectExport
{
    using System.Windows.Forms;

    partial class MpExportProjectOptionsPage
    {
        private System.ComponentModel.IContainer components = null;
        private Label directorynamelabel;
        private Button browsebutton;
        private TextBox directorynametextbox;
        private Label title;
        private FolderBrowserDialog folderBrowserDialog;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MpExportProjectOptionsPage));
            this.directorynamelabel = new System.Windows.Forms.Label();
            this.browsebutton = new System.Windows.Forms.Button();
            this.directorynametextbox = new System.Windows.Forms.TextBox();
            this.title = new System.Windows.Forms.Label();
            this.folderBrowserDialog = new System.Windows.Forms.FolderBrowserDialog();
            this.SuspendLayout();
            // 
            // directorynamelabel
            // 
            resources.ApplyResources(this.directorynamelabel, "directorynamelabel");
            this.directorynamelabel.Name = "directorynamelabel";
            // 
            // browsebutton
            // 
            resources.ApplyResources(this.browsebutton, "browsebutton");
            this.browsebutton.Name = "browsebutton";
            this.browsebutton.UseVisualStyleBackColor = true;
            this.browsebutton.Click += new System.EventHandler(this.BrowsebuttonClick);
            // 
            // directorynametextbox
            // 
            this.directorynametextbox.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
            this.directorynametextbox.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.FileSystem;
            resources.ApplyResources(this.directorynametextbox, "directorynametextbox");
            this.directorynametextbox.Name = "directorynametextbox";
            this.directorynametextbox.TextChanged += new System.EventHandler(this.DirectorynametextboxTextChanged);
            this.directorynametextbox.VisibleChanged += new System.EventHandler(this.DirectorynametextboxVisibleChanged);
            // 
            // title
            // 
            resources.ApplyResources(this.title, "title");
            this.title.Name = "title";
            // 
            // MpExportProjectOptionsPage
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.title);
            this.Controls.Add(this.directorynamelabel);
            this.Controls.Add(this.browsebutton);
            this.Controls.Add(this.directorynametextbox);
            this.Name = "MpExportProjectOptionsPage";
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
