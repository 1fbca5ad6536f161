using System.ComponentModel;
using System.Windows.Forms;

namespace BelneVel.SignalConnection.ImportExportWizards.MpProjectExport
{
	[ToolboxItem(false)]
	partial class MpExportPage
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private IContainer components = null;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose( bool disposing )
		{
			if( disposing && components != null ) {
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MpExportPage));
            this.folderBrowserDialog1 = new System.Windows.Forms.FolderBrowserDialog();
            this.options = new System.Windows.Forms.Label();
            this.exportMultiprogProject = new System.Windows.Forms.RadioButton();
            this.exportAsCatalog = new System.Windows.Forms.RadioButton();
            this.title = new System.Windows.Forms.Label();
            this.controllerComboBox = new System.Windows.Forms.ComboBox();
            this.controllerLabel = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // folderBrowserDialog1
            // 
            this.folderBrowserDialog1.RootFolder = System.Environment.SpecialFolder.Personal;
            // 
            // options
            // 
            resources.ApplyResources(this.options, "options");
            this.options.Name = "options";
            // 
            // exportMultiprogProject
            // 
            resources.ApplyResources(this.exportMultiprogProject, "exportMultiprogProject");
            this.exportMultiprogProject.Checked = true;
            this.exportMultiprogProject.Name = "exportMultiprogProject";
            this.exportMultiprogProject.TabStop = true;
            this.exportMultiprogProject.UseVisualStyleBackColor = true;
            this.exportMultiprogProject.Click += new System.EventHandler(this.ExportMultiprogProjectClicked);
            // 
            // exportAsCatalog
            // 
            resources.ApplyResources(this.exportAsCatalog, "exportAsCatalog");
            this.exportAsCatalog.Name = "exportAsCatalog";
            this.exportAsCatalog.UseVisualStyleBackColor = true;
            this.exportAsCatalog.Click += new System.EventHandler(this.ExportAsCatalogClicked);
            // 
            // title
            // 
            resources.ApplyResources(this.title, "title");
            this.title.Name = "title";
            // 
            // controllerComboBox
            // 
            this.controllerComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.controllerComboBox.FormattingEnabled = true;
            resources.ApplyResources(this.controllerComboBox, "controllerComboBox");
            this.controllerComboBox.Name = "controllerComboBox";
            this.controllerComboBox.Sorted = true;
            this.controllerComboBox.SelectedValueChanged += new System.EventHandler(this.OnControllerComboBoxSelectedValueChanged);
            // 
            // controllerLabel
            // 
            resources.ApplyResources(this.controllerLabel, "controllerLabel");
            this.controllerLabel.Name = "controllerLabel";
            // 
            // MpExportPage
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.options);
            this.Controls.Add(this.exportMultiprogProject);
            this.Controls.Add(this.exportAsCatalog);
            this.Controls.Add(this.title);
            this.Controls.Add(this.controllerComboBox);
            this.Controls.Add(this.controllerLabel);
            this.Name = "MpExportPage";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion Component Designer generated code

        #region attributes

        private Label title;
        private ComboBox controllerComboBox;
        private Label controllerLabel;
        private FolderBrowserDialog folderBrowserDialog1;
        private RadioButton exportAsCatalog;
        private RadioButton exportMultiprogProject;
        private Label options;

        private readonly MpProjectExportFilter filter;
        #endregion attributes
	}
}
