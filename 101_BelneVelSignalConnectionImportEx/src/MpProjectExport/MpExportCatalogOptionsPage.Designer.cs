namespace BelneVel.SignalConnection.ImportExportWizards.MpProjectExport
{
    using System.Windows.Forms;

    partial class MpExportCatalogOptionsPage
    {
        private System.ComponentModel.IContainer components = null;
        private Button browsebutton;
        private TextBox directorynametextbox;
        private Label title;
        private SaveFileDialog saveFileDialog;
        private Label label1;
        private TextBox optionName;
        private Label warningText;
        private PictureBox warningPicture;
        private Label label2;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MpExportCatalogOptionsPage));
            this.saveFileDialog = new System.Windows.Forms.SaveFileDialog();
            this.label1 = new System.Windows.Forms.Label();
            this.optionName = new System.Windows.Forms.TextBox();
            this.title = new System.Windows.Forms.Label();
            this.browsebutton = new System.Windows.Forms.Button();
            this.directorynametextbox = new System.Windows.Forms.TextBox();
            this.warningText = new System.Windows.Forms.Label();
            this.warningPicture = new System.Windows.Forms.PictureBox();
            this.label2 = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.warningPicture)).BeginInit();
            this.SuspendLayout();
            // 
            // saveFileDialog
            // 
            this.saveFileDialog.DefaultExt = "afc";
            resources.ApplyResources(this.saveFileDialog, "saveFileDialog");
            this.saveFileDialog.InitialDirectory = "MyDocuments";
            this.saveFileDialog.OverwritePrompt = false;
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // optionName
            // 
            this.optionName.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
            this.optionName.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.FileSystem;
            resources.ApplyResources(this.optionName, "optionName");
            this.optionName.Name = "optionName";
            this.optionName.TextChanged += new System.EventHandler(this.OptionNameTextChanged);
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
            // directorynametextbox
            // 
            this.directorynametextbox.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
            this.directorynametextbox.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.FileSystem;
            resources.ApplyResources(this.directorynametextbox, "directorynametextbox");
            this.directorynametextbox.Name = "directorynametextbox";
            this.directorynametextbox.TextChanged += new System.EventHandler(this.DirectorynametextboxTextChanged);
            // 
            // warningText
            // 
            resources.ApplyResources(this.warningText, "warningText");
            this.warningText.Name = "warningText";
            // 
            // warningPicture
            // 
            resources.ApplyResources(this.warningPicture, "warningPicture");
            this.warningPicture.Name = "warningPicture";
            this.warningPicture.TabStop = false;
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // MpExportCatalogOptionsPage
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.label2);
            this.Controls.Add(this.warningText);
            this.Controls.Add(this.warningPicture);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.optionName);
            this.Controls.Add(this.title);
            this.Controls.Add(this.browsebutton);
            this.Controls.Add(this.directorynametextbox);
            this.Name = "MpExportCatalogOptionsPage";
            this.VisibleChanged += new System.EventHandler(this.MpExportCatalogOptionsPageVisibleChanged);
            ((System.ComponentModel.ISupportInitialize)(this.warningPicture)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
