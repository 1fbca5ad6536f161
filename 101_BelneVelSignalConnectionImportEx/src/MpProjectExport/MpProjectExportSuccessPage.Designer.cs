using System.ComponentModel;
using System.Windows.Forms;

namespace BelneVel.SignalConnection.ImportExportWizards.MpProjectExport
{
	[ToolboxItem(false)]
	partial class MpProjectExportSuccessPage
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MpProjectExportSuccessPage));
            this.Message = new System.Windows.Forms.Label();
            this.title = new System.Windows.Forms.Label();
            this.SuspendLayout();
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
            // MpProjectExportSuccessPage
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.Message);
            this.Controls.Add(this.title);
            this.Name = "MpProjectExportSuccessPage";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

		#endregion Component Designer generated code

        private Label Message;
        private Label title;
	}
}
